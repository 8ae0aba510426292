/*
 * Holds one RegisteredProduct per product id as static fields, which the static constructor
 * creates and configures once. The constructor first registers every id string from Ids. It then
 * chains setters on each product to attach its NordatoProduct value and, where given, a display
 * name from the resource loader, a short name, the app-settings flag and, for the three Tco
 * sub-products, Tco as parent. Initialize does no work itself; it exists so the static constructor
 * can be triggered on demand.
 */
using System.Diagnostics.CodeAnalysis;
using Nordato.Domain.Types.Licensing;
using Nordato.ResourceLoader;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// Contains the registered TITUS products.
    /// </summary>
    public static class NordatoProducts
    {
        /// <summary>
        /// A static field initializer, so it runs before the static constructor body reads display
        /// and short names from it.
        /// </summary>
        private static readonly Nordato.ResourceLoader.ResourceLoader ResManager = new Nordato.ResourceLoader.ResourceLoader();

        /// <summary>
        /// GUID strings passed to RegisteredProduct.Register, one per field below. The System and
        /// Bulk ids are written in upper case, unlike the rest.
        /// </summary>
        public static class Ids
        {
            public const string Admin = "e80a5618-d8f2-4e91-8624-ba1509e91aaf";
            public const string AuditLogServiceClient = "636e5f1f-ac20-4fd3-ab84-26779d7be976";
            public const string AuditLogServiceServer = "67c026d6-173b-4e0b-8833-ee2f48936370";
            public const string Eca = "caefd8f9-f0bb-480b-828a-dea587c19f3e";
            public const string Mobile = "e9ebdfec-e05d-422c-90dd-8746f7a3524c";
            public const string Owa = "b8f3f91d-9ca7-43db-a21a-8b116342a4e1";
            public const string SharePoint = "505f8beb-67cb-4f32-9c09-281abc36d9b9";
            public const string Tcd = "cec8ed59-872c-4c1d-9ba3-274f00837d6b";
            public const string Tcm = "197a1fb3-8714-466e-a685-ccc77c76a2e9";
            public const string Tco = "9a22a9c4-9053-4bc0-932e-dd413344264b";
            public const string TcoExcel = "311f8bc7-8894-4975-a3d6-2259b7cdc2fb";
            public const string TcoPowerpoint = "9106d273-67e2-4e2e-9318-9722278a4221";
            public const string TcoWord = "b013ae87-57a4-43c9-bf3b-bf6903910aa8";
            public const string Tmc = "ac6089e9-e004-49aa-a316-93447bfe8402";
            public const string Tmi = "e8dff62f-3422-4a51-b2f6-d97a134ac809";
            public const string Tms = "98777893-24a3-4536-bb72-b11ee5efdb0e";
            public const string System = "489DDA5C-F2F4-42B6-B251-5A1DC62590B5";
            public const string MasterFeature = "08ce94ff-8e82-42c0-9b4b-61349d22de60";
            public const string Bulk = "3CFD6331-4342-4938-9407-222635BBE7DE";
        }

        public static readonly RegisteredProduct Admin;
        public static readonly RegisteredProduct AuditLogServiceClient;
        public static readonly RegisteredProduct AuditLogServiceServer;
        public static readonly RegisteredProduct Eca;
        public static readonly RegisteredProduct Mobile;
        public static readonly RegisteredProduct Owa;
        public static readonly RegisteredProduct SharePoint;
        public static readonly RegisteredProduct Tcd;
        public static readonly RegisteredProduct Tcm;
        public static readonly RegisteredProduct Tco;
        public static readonly RegisteredProduct TcoExcel;
        public static readonly RegisteredProduct TcoPowerpoint;
        public static readonly RegisteredProduct TcoWord;
        public static readonly RegisteredProduct Tmc;
        public static readonly RegisteredProduct Tmi;
        public static readonly RegisteredProduct Tms;
        /// <summary>
        /// Inside this class the simple name System resolves to this field, not to the System
        /// namespace, so any namespace reference here needs the global:: qualifier.
        /// </summary>
        public static readonly RegisteredProduct System;
        public static readonly RegisteredProduct MasterFeature;
        public static readonly RegisteredProduct Bulk;

        /// <summary>
        /// All Register calls come before any configuration, so every field is assigned before any
        /// chain runs. This matters for TcoExcel, TcoPowerpoint and TcoWord, which pass Tco to
        /// SetAsChildOf and would otherwise pass null.
        /// </summary>
        static NordatoProducts()
        {
            Admin = RegisteredProduct.Register(Ids.Admin);
            AuditLogServiceClient = RegisteredProduct.Register(Ids.AuditLogServiceClient);
            AuditLogServiceServer = RegisteredProduct.Register(Ids.AuditLogServiceServer);
            Eca = RegisteredProduct.Register(Ids.Eca);
            Mobile = RegisteredProduct.Register(Ids.Mobile);
            Owa = RegisteredProduct.Register(Ids.Owa);
            SharePoint = RegisteredProduct.Register(Ids.SharePoint);
            Tcd = RegisteredProduct.Register(Ids.Tcd);
            Tcm = RegisteredProduct.Register(Ids.Tcm);
            Tco = RegisteredProduct.Register(Ids.Tco);
            TcoExcel = RegisteredProduct.Register(Ids.TcoExcel);
            TcoPowerpoint = RegisteredProduct.Register(Ids.TcoPowerpoint);
            TcoWord = RegisteredProduct.Register(Ids.TcoWord);
            Tmc = RegisteredProduct.Register(Ids.Tmc);
            Tmi = RegisteredProduct.Register(Ids.Tmi);
            Tms = RegisteredProduct.Register(Ids.Tms);
            System = RegisteredProduct.Register(Ids.System);
            MasterFeature = RegisteredProduct.Register(Ids.MasterFeature);
            Bulk = RegisteredProduct.Register(Ids.Bulk);

            // Admin gets only a product value and a display name, with no short name and no
            // app-settings flag.
            Admin.SetNordatoProduct(Domain.Types.NordatoProduct.Admin).SetDisplayName(ResManager.AdminDisplayName);

            Eca.SetNordatoProduct(Domain.Types.NordatoProduct.Eca).SetDisplayName(ResManager.EcaDisplayName)
                .SetShowInAppSettings(true).SetShortName("Eca");
            // SharePoint is shown in app settings but is given no display name or short name here.
            SharePoint.SetNordatoProduct(Domain.Types.NordatoProduct.SharePoint).SetShowInAppSettings(true);

            Tco.SetNordatoProduct(Domain.Types.NordatoProduct.Tco).SetDisplayName(ResManager.TcoDisplayName)
                .SetShowInAppSettings(true).SetShortName("Tco");
            Tcm.SetNordatoProduct(Domain.Types.NordatoProduct.Tcm).SetDisplayName(ResManager.TcmDisplayName)
                .SetShowInAppSettings(true).SetShortName("Tcm");

            // Each of the three Tco sub-products is linked to Tco through SetAsChildOf, and Tco is
            // configured just above.
            TcoExcel.SetNordatoProduct(Domain.Types.NordatoProduct.TcoExcel).SetDisplayName(ResManager.TcoExcelDisplayName).SetAsChildOf(Tco)
                .SetShowInAppSettings(true).SetShortName("TcoExcel");
            TcoPowerpoint.SetNordatoProduct(Domain.Types.NordatoProduct.TcoPowerpoint).SetDisplayName(ResManager.TcoPowerpointDisplayName).SetAsChildOf(Tco)
                .SetShowInAppSettings(true).SetShortName("TcoPowerPoint");
            TcoWord.SetNordatoProduct(Domain.Types.NordatoProduct.TcoWord).SetDisplayName(ResManager.TcoWordDisplayName).SetAsChildOf(Tco)
                .SetShowInAppSettings(true).SetShortName("TcoWord");

            Tcd.SetNordatoProduct(Domain.Types.NordatoProduct.Tcd).SetDisplayName(ResManager.TcdDisplayName).SetShowInAppSettings(true).SetShortName("Tcd");
            Tmi.SetNordatoProduct(Domain.Types.NordatoProduct.Tmi).SetDisplayName(ResManager.TmiDisplayName)
                .SetShowInAppSettings(true).SetShortName("Tmi");
            Tmc.SetNordatoProduct(Domain.Types.NordatoProduct.Tmc).SetDisplayName(ResManager.TmcDisplayName)
                .SetShowInAppSettings(true).SetShortName("Tmc");

            Owa.SetNordatoProduct(Domain.Types.NordatoProduct.Owa).SetDisplayName(ResManager.OwaDisplayName)
                .SetShowInAppSettings(true).SetShortName("Owa");
            Mobile.SetNordatoProduct(Domain.Types.NordatoProduct.Mobile).SetDisplayName(ResManager.MobileDisplayName)
                .SetShowInAppSettings(true).SetShortName("Mobile");

            // NOTE: the .Bulk short name is TI instead of Bulk
            Bulk.SetNordatoProduct(Domain.Types.NordatoProduct.Bulk).SetDisplayName(ResManager.TiDisplayName)
                .SetShowInAppSettings(true).SetShortName("TI");

            // note: TITUSProduct.Tms is not shown in app settings;
            //       it is used only for getting short/display names at runtime
            Tms.SetNordatoProduct(Domain.Types.NordatoProduct.Tms).SetDisplayName(ResManager.TmsDisplayName).SetShortName("Tms");

            // These four take their short names from the resource loader instead of literals, and
            // set neither a display name nor the app-settings flag.
            AuditLogServiceClient.SetNordatoProduct(Domain.Types.NordatoProduct.AuditLogServiceClient).SetShortName(ResManager.AuditLogServiceClientShortName);
            AuditLogServiceServer.SetNordatoProduct(Domain.Types.NordatoProduct.AuditLogServiceServer).SetShortName(ResManager.AuditLogServiceServerShortName);
            System.SetNordatoProduct(Domain.Types.NordatoProduct.System).SetShortName(ResManager.SystemShortName);
            MasterFeature.SetNordatoProduct(Domain.Types.NordatoProduct.MasterFeature).SetShortName(ResManager.MasterFeatureShortName);
        }

        /// <summary>
        /// Calling any static member runs the static constructor first if it has not yet run.
        /// Calling this empty method therefore completes all registration and configuration at a
        /// point the caller chooses.
        /// </summary>
        public static void Initialize()
        {

        }
    }
}
