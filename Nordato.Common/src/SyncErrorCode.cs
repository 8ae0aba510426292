namespace Nordato.Common
{
    /// <summary>
    /// Outcome of a configuration package (TCPG) sync; texts in <see cref="SyncErrorStringResource"/>.
    /// </summary>
    public enum SyncErrorCode
    {
        UnknownError = -1,
        NoError = 0,
        NoConfig,
        InvalidAc,
        TcpgThumbprintMismatch,
        VersionMismatch,
        CopyFailure,
        ExistingTcpgThumbprintMismatch,
        InvalidUri,
        ExpiredLicense,
        EmailIdFailure,
        OfficeLangIdFailure,
        DownloadFailure,
        RenameFailure,
        InvalidTcpg,
        ServiceConnectFailure,
        DisabledByConfig,
        UnlicensedProduct
    }
}
