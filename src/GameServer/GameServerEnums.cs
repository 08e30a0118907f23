/*
 * Server message kinds, response status codes and session login types. The XmlEnum attributes set
 * the XML text that XmlSerializer reads and writes for each member.
 */
using System.Xml.Serialization;

namespace GameServer
{
  public enum MessageType
  {
    GAME,
    LEAGUE
  };

  public enum ResponseStatus
  {
    /// <summary>
    /// NETWORK_ERROR has no XmlEnum attribute, so XmlSerializer uses its member name. It is also
    /// the default value of ResponseStatus, 0.
    /// </summary>
    NETWORK_ERROR,
    [XmlEnum("SERVER_EXCEPTION")] SERVER_EXCEPTION,
    [XmlEnum("NO_ERROR")] NO_ERROR,
    [XmlEnum("UNKNOWN_ERROR")] UNKNOWN_ERROR,
    [XmlEnum("SERVER_ERROR")] SERVER_ERROR,
    [XmlEnum("NOT_FOUND")] NOT_FOUND,
    [XmlEnum("UNAUTHORIZED")] UNAUTHORIZED,
    [XmlEnum("ACCOUNT_ALREADY_EXISTS")] ACCOUNT_ALREADY_EXISTS,
    [XmlEnum("INVALID_USERNAME_OR_PASSWORD")] INVALID_USERNAME_OR_PASSWORD,
    [XmlEnum("INVALID_PASSWORD")] INVALID_PASSWORD,
    [XmlEnum("DUPLICATE_NICKNAME")] DUPLICATE_NICKNAME,
    [XmlEnum("INSUFFICIENT_FUNDS")] INSUFFICIENT_FUNDS,
    [XmlEnum("FAILED_PUSH_NOTIFICATION")] FAILED_PUSH_NOTIFICATION,
    [XmlEnum("NOT_MODIFIED")] NOT_MODIFIED,
    [XmlEnum("NOT_YOUR_TURN")] NOT_YOUR_TURN,
    [XmlEnum("CORRUPTED")] CORRUPTED,
    [XmlEnum("GAME_EXPIRED")] GAME_EXPIRED
  };

  public enum SessionType
  {
    [XmlEnum("DEVICE")] DEVICE,
    [XmlEnum("EMAIL")] EMAIL,
    [XmlEnum("FACEBOOK")] FACEBOOK
  };
}
