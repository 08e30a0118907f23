/*
 * Outcomes a play can record, such as scores, incompletions, turnovers, kicks and period ends,
 * each written to XML under a short tag instead of its member name.
 */
using System.Xml.Serialization;

public enum EPlayResultEvent
{
  /// <summary>
  /// XmlSerializer writes and reads these tags, so changing a tag keeps XML stored with the old tag
  /// from reading back. None is -1, so Safety is 0 and each member after it counts up by one.
  /// </summary>
  [XmlEnum("E0")] None = -1,

  [XmlEnum("E1")] Safety = 0,
  [XmlEnum("E2")] RunForTwoPointsSuccessful,
  [XmlEnum("E3")] RunForTwoPointsStopped,
  [XmlEnum("E4")] PassForTwoPointsSuccessful,
  [XmlEnum("E5")] PassForTwoPointsStopped,
  [XmlEnum("E6")] IncompletePass,
  [XmlEnum("E7")] DroppedPass,
  [XmlEnum("E8")] RunForTouchdown,
  [XmlEnum("E9")] RunForFirstDown,
  [XmlEnum("Ea")] RunForYards,
  [XmlEnum("Eb")] PassForTouchdown,
  [XmlEnum("Ec")] PassForFirstDown,
  [XmlEnum("Ed")] PassForYards,
  [XmlEnum("Ee")] InterceptionForTouchback,
  [XmlEnum("Ef")] InterceptionReturned,
  [XmlEnum("Eg")] DefensiveTouchdown,
  [XmlEnum("Eh")] FumbleRecoveredByDefense,
  [XmlEnum("Ei")] FumbleRecoveredByOffense,
  [XmlEnum("Ej")] Sack,
  [XmlEnum("Ek")] KickoffStartOfDriveTouchback,
  [XmlEnum("El")] KickoffStartOfDriveReturnStartLocation,
  [XmlEnum("Em")] KickoffStartOfDriveReturnEnd,
  [XmlEnum("En")] KickoffEndOfDriveTouchback,
  [XmlEnum("Eo")] KickoffEndOfDriveReturnStartLocation,
  [XmlEnum("Ep")] KickoffEndOfDriveReturnEnd,
  [XmlEnum("Eq")] PuntDistance,
  [XmlEnum("Er")] PuntDowned,
  [XmlEnum("Es")] PuntOutOfBounds,
  [XmlEnum("Et")] PuntFairCatch,
  [XmlEnum("Eu")] PuntReturnEnd,
  [XmlEnum("Ev")] PuntTouchback,
  [XmlEnum("Ew")] FieldGoalDistance,
  [XmlEnum("Ey")] FieldGoalGood,
  [XmlEnum("Ez")] FieldGoalNoGoodWideLeft,
  [XmlEnum("EA")] FieldGoalNoGoodWideRight,
  [XmlEnum("EB")] FieldGoalNoGoodShort,
  [XmlEnum("EC")] OnsideKickSucceeded,
  [XmlEnum("ED")] OnsideKickFailed,
  [XmlEnum("EE")] Halftime,
  [XmlEnum("EF")] EndOfRegulation,
  /// <summary>
  /// DriveStopped uses a tag outside the E-prefixed series. As the last member, its value is one
  /// more than EndOfRegulation.
  /// </summary>
  [XmlEnum("DS")] DriveStopped,
}
