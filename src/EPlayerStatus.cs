/*
 * Per-player status values, stored in XML under the tags Y0 and Y1.
 */
using System.Xml.Serialization;

public enum EPlayerStatus
{
  [XmlEnum("Y0")] StaminaRemaining = 0,
  [XmlEnum("Y1")] StaminaRemainingThisHalf,
};
