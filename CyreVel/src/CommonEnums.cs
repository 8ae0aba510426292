namespace CyreVel
{
  /// <summary>
  /// These are bit flags tested with &amp; against the configured level. For example, 9 enables
  /// EXCEPTION and DEBUG.
  /// </summary>
  internal enum LogLevel
  {
    DISABLED = 0, EXCEPTION = 1, SMTPADDRESS = 2, INFO = 4, DEBUG = 8, EVENT = 16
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
    Disabled, Success, Fail,
    // Names the meeting and calendar code uses for the same three results.
    Scanned = Success, No_need = Disabled,
    DlpPass_ClassificationOff = Success, DlpFail_ClassificationOff = Fail,
    DlpPass_ClassificationAdhoc = Success, DlpFail_ClassificationAdhoc = Fail,
    DlpPass_ForceUser = Success, DlpFail_ForceUser = Fail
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
    ADHOC_ONLY = 4,
    // Names some handlers test for "no classification active".
    NONE = OFF,
    NOT_READY = OFF,
    CLASSIFICATION__NONE = OFF
  };

  internal enum HostType
  { Explorer, Inspector }

}
