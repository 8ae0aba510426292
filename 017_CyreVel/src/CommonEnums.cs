namespace CyreVel
{
  /// <summary>
  /// These are bit flags tested with &amp; against the configured level. For example, 9 enables
  /// EXCEPTION and DEBUG.
  /// </summary>
  internal enum LogLevel
  {
    DISABLED = 0, EXCEPTION = 1, SMTPADDRESS = 2, INFO = 4, DEBUG = 8
  }

  internal enum Callee
  {
    Other, OPC, PDF
  }

  internal enum Originator
  {
    Adhoc, ForcedUser, Agent
  }

  internal enum DLPScannedHeaderState
  {
    Disabled, Success, Fail
  }

  /// <summary>
  /// CLASSIFICATION STATUS FOR EMAIL MESSAGE FROM MONITOR
  /// </summary>
  internal enum CLASSIFICATION_STATUS
  {
    /// <summary>
    /// The value 3 is AGENT (1) plus FORCEUSER (2) combined.
    /// </summary>
    OFF = 0,
    AGENT = 1,
    FORCEUSER = 2,
    FORCEUSER_AND_AGENT = 3,
    ADHOC_ONLY = 4
  };

  internal enum HostType
  { Explorer, Inspector }

}
