/*
 * Turns a license status into the localized text and actions of a license dialog. A
 * LicenseResource is built either from an hb record or from explicit values, and its properties,
 * set only in the constructors, drive all later lookups. The UiLanguage value picks one of three
 * string tables. State and the trial flag pick a message family, and IsDesignTime picks its
 * Runtime or Design variant. GetString resolves keys with an English fallback and fills {n}
 * placeholders. ParseHyperlinks splits body text into plain, starred and bracket-link segments,
 * and GetDetailLinks yields named actions that open URLs through the shell or run
 * LicenseCatalog.OpenLicenseFile.
 */
namespace SA3
{
    internal class LicenseResource
    {
        /// <summary>
        /// Copies values out of licenseInfo and keeps the record itself in Source. A null BestEntry
        /// gives DaysLeft 0. If BestEntry is not a StoredLicenseEntry, BuildMachine is empty and
        /// BuildDate becomes the current UTC time, so the details text then shows when this object
        /// was made. AssemblyName and AssemblyVersion describe the assembly that holds this class,
        /// not the caller's. A missing version becomes an empty string.
        /// </summary>
        internal LicenseResource(he applicationType, hb licenseInfo)
        {
            UiLanguage = applicationType;
            Source = licenseInfo;
            ProductName = licenseInfo.ProviderName;
            // The Get methods read IsDesignTime, not the parameter name. A true value selects the
            // Runtime message keys, and false selects the Design keys and adds the license-tool
            // link.
            IsDesignTime = licenseInfo.IsRuntime;
            Edition = licenseInfo.ProductKey;
            State = licenseInfo.Status;
            IsTrial = licenseInfo.IsValid;
            DaysLeft = licenseInfo.BestEntry?.DaysRemaining ?? 0;
            AssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name ?? "";
            AssemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "";
            BuildMachine = (licenseInfo.BestEntry as StoredLicenseEntry)?.ProductName ?? "";
            BuildDate = (licenseInfo.BestEntry as StoredLicenseEntry)?.Source ?? System.DateTimeOffset.UtcNow;
            LicenseKey = licenseInfo.LicenseKey;
        }

        /// <summary>
        /// Takes every displayed value directly. Source is never assigned here and stays null, so
        /// code reading Source must allow for that.
        /// </summary>
        internal LicenseResource(he applicationType, string productName, bool isRuntime, string licenseMessage, LicenseSeverity licenseState, bool isTrial, int trialDays, string assembly, string assemblyVersion, string machineName, System.DateTimeOffset timeStamp, string licenseKey)
        {
            UiLanguage = applicationType;
            ProductName = productName;
            IsDesignTime = isRuntime;
            Edition = licenseMessage;
            State = licenseState;
            IsTrial = isTrial;
            DaysLeft = trialDays;
            AssemblyName = assembly;
            AssemblyVersion = assemblyVersion;
            BuildMachine = machineName;
            BuildDate = timeStamp;
            LicenseKey = licenseKey;
        }

        /// <summary>
        /// GetString compares this with LicenseSource.File and LicenseSource.Server to choose the
        /// Japanese, Chinese or English table.
        /// </summary>
        internal he UiLanguage { get; private set; }
        internal hb Source { get; private set; }

        internal string ProductName { get; private set; }

        internal bool IsDesignTime { get; private set; }

        internal string Edition { get; private set; }

        internal LicenseSeverity State { get; private set; }

        internal bool IsTrial { get; private set; }

        /// <summary>
        /// Only the trial headers read this value, where it fills placeholder {1}.
        /// </summary>
        internal int DaysLeft { get; private set; }

        internal string AssemblyName { get; private set; }

        internal string AssemblyVersion { get; private set; }

        /// <summary>
        /// BuildMachine and BuildDate fill placeholders {2} and {3} of DialogDetails.
        /// </summary>
        internal string BuildMachine { get; private set; }

        internal System.DateTimeOffset BuildDate { get; private set; }

        internal string LicenseKey { get; private set; }
        #region Loading resource strings for the designated activation

        internal string GetDialogTitle()
        {
            return this.GetString("DialogTitle");
        }

        /// <summary>
        /// For title of message
        /// </summary>
        internal string GetDialogHeader()
        {
            // The severity picks the message family. Critical and Error map to the No keys,
            // Warning and Caution to Expired, and Information to Trial or Valid depending on
            // IsTrial. Any other value yields an empty header. Within a family, a true
            // IsDesignTime picks the Runtime key. Example: Information, IsTrial true, IsDesignTime
            // false, ProductName "X" and DaysLeft 5 use DialogHeader_Design_Trial, which in
            // English reads "X Trial Version." followed by "You have 5 days left in your trial
            // period."
            string productName = ProductName;
            bool isRuntime = IsDesignTime;
            LicenseSeverity licenseState = State;
            bool isTrial = IsTrial;

            switch (licenseState)
            {
                case LicenseSeverity.Critical:
                case LicenseSeverity.Error:
                    if (!isRuntime)
                    {
                        return GetString("DialogHeader_Design_No", productName);
                    }
                    else
                    {
                        return GetString("DialogHeader_Runtime_No", productName);
                    }

                case LicenseSeverity.Warning:
                case LicenseSeverity.Caution:
                    if (!isRuntime)
                    {
                        return GetString("DialogHeader_Design_Expired", productName);
                    }
                    else
                    {
                        return GetString("DialogHeader_Runtime_Expired", productName);
                    }


                case LicenseSeverity.Information:
                    if (isTrial)
                    {
                        if (!isRuntime)
                        {
                            // Only the trial headers contain {1}, so only they pass DaysLeft. A
                            // template that uses {1} but gets a single value makes GetString
                            // return the bare key instead.
                            return GetString("DialogHeader_Design_Trial", productName, DaysLeft);
                        }
                        else
                        {
                            return GetString("DialogHeader_Runtime_Trial", productName, DaysLeft);
                        }
                    }
                    else
                    {
                        if (!isRuntime)
                        {
                            return GetString("DialogHeader_Design_Valid", productName);
                        }
                        else
                        {
                            return GetString("DialogHeader_Runtime_Valid", productName);
                        }
                    }

                // An undefined or unlisted severity gives an empty string rather than a key name.
                default:
                    return string.Empty;


            }
        }

        /// <summary>
        /// Convert the message for the license state into text segments
        /// </summary>
        internal System.Collections.Generic.List<LicenseRequest> GetDialogBodySegments()
        {
            // Uses the same state-to-key mapping as GetDialogHeader, but with DialogBody keys and
            // only the product name as {0}. No body text shows DaysLeft.
            string productName = ProductName;
            bool isRuntime = IsDesignTime;
            LicenseSeverity licenseState = State;
            bool isTrial = IsTrial;

            string str = string.Empty;
            switch (licenseState)
            {
                case LicenseSeverity.Critical:
                case LicenseSeverity.Error:
                    str = isRuntime
                        ? GetString("DialogBody_Runtime_No", productName)
                        : GetString("DialogBody_Design_No", productName);
                    break;

                case LicenseSeverity.Warning:
                case LicenseSeverity.Caution:
                    str = isRuntime
                        ? GetString("DialogBody_Runtime_Expired", productName)
                        : GetString("DialogBody_Design_Expired", productName);
                    break;

                case LicenseSeverity.Information:
                    if (isTrial)
                    {
                        str = isRuntime
                            ? GetString("DialogBody_Runtime_Trial", productName)
                            : GetString("DialogBody_Design_Trial", productName);
                    }
                    else
                    {
                        str = isRuntime
                            ? GetString("DialogBody_Runtime_Valid", productName)
                            : GetString("DialogBody_Design_Valid", productName);
                    }

                    break;

                default:
                    str = string.Empty;
                    break;
            }

            // When the state fell through to default, the empty string turns into an empty segment
            // list.
            return ParseHyperlinks(str);
        }

        /// <summary>
        /// A lazy iterator: nothing runs until it is enumerated, and each enumeration builds new
        /// NamedAction objects. Information without trial yields no actions at all. Information
        /// with trial yields Documentation, FAQ, Purchase and Contact, while every other state
        /// starts at FAQ. The tool action comes last and only when IsDesignTime is false, so the
        /// sequence holds 0, 3, 4 or 5 entries. Labels are resolved while enumerating, and URLs
        /// only when an action runs.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<NamedAction> GetDetailLinks()
        {
            LicenseSeverity licenseState = State;
            bool isTrial = IsTrial;
            bool isRuntime = IsDesignTime;

            if (licenseState == LicenseSeverity.Information)
            {
                if (!isTrial)
                {
                    // Ends the sequence before anything is yielded, so the tool link is skipped as
                    // well.
                    yield break;
                }

                // Each lambda calls GetString when invoked, so the URL comes from the same
                // language table as its label, with the same English fallback.
                yield return new NamedAction(
                    GetString("LinkDoc"),
                    () => OpenUrl(GetString("LinkDocUrl")));
            }

            yield return new NamedAction(
                GetString("LinkFAQ"),
                () => OpenUrl(GetString("LinkFAQUrl")));

            yield return new NamedAction(
                GetString("LinkPurchase"),
                () => OpenUrl(GetString("LinkPurchaseUrl")));

            yield return new NamedAction(
                GetString("LinkContact"),
                () => OpenUrl(GetString("LinkContactUrl")));

            if (!isRuntime)
            {
                // This action runs the LicenseCatalog.OpenLicenseFile method group instead of
                // opening a URL.
                yield return new NamedAction(
                    GetString("LinkTool"),
                    LicenseCatalog.OpenLicenseFile);
            }
        }

        /// <summary>
        /// UseShellExecute hands the string to the operating system shell, so a URL opens in its
        /// default handler. Any exception from Process.Start is swallowed, so the caller gets no
        /// signal when nothing opens.
        /// </summary>
        private static void OpenUrl(string url)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                });
            }
            catch
            { }
        }


        internal string GetDetailsLabel()
        {
            return GetString("Label_Details");
        }

        internal string GetDetailsText()
        {
            // Fills the five DialogDetails placeholders in order: name, version, machine, date and
            // key. The format {3:d} renders BuildDate as a short date in the current culture,
            // because string.Format is called without a format provider.
            string assembly = AssemblyName;
            string assemblyVersion = AssemblyVersion;
            string machineName = BuildMachine;
            System.DateTimeOffset timeStamp = BuildDate;
            string licenseKey = LicenseKey;
            return this.GetString(
                "DialogDetails", assembly, assemblyVersion, machineName, timeStamp, licenseKey);
        }

        internal string GetOkLabel()
        {
            return this.GetString("Label_OK");
        }

        internal string GetAboutLabel()
        {
            return GetString("Label_About");
        }

        internal string GetToolLabel()
        {
            return GetString("Label_Tool");
        }

        /// <summary>
        /// Resolution has three levels: the table chosen by UiLanguage, then EnglishStrings, and
        /// finally the key itself. A missing entry therefore shows its key instead of throwing. A
        /// null key makes TryGetValue throw ArgumentNullException.
        /// </summary>
        internal string GetString(string key)
        {
            string str = string.Empty;

            System.Collections.Generic.Dictionary<string, string> stringResource;

            // LicenseSource.File selects Japanese and LicenseSource.Server selects Chinese. Any
            // other value gets English.
            if (UiLanguage == LicenseSource.File)
            {
                stringResource = JapaneseStrings;
            }
            else if (UiLanguage == LicenseSource.Server)
            {
                stringResource = ChineseStrings;
            }
            else
            {
                stringResource = EnglishStrings;
            }

            if (stringResource.TryGetValue(key, out str))
            {
                return str;
            }

            else if (EnglishStrings.TryGetValue(key, out str))
            {
                // Reached when the chosen table lacks the key, so a Japanese or Chinese UI shows
                // the English text for that key.
                return str;
            }
            else
            {
                // The key doubles as visible text here. The formatting overload then treats it as
                // the template, and a key without braces comes back unchanged.
                return key;
            }



        }
        /// <summary>
        /// Gets the template through GetString, with all its fallbacks, and then formats it. If
        /// formatting throws, for instance when a template uses {1} but only one value is given,
        /// the key is returned instead of partial text. Example: DialogHeader_Design_Valid with "X"
        /// gives "X license is valid." in English.
        /// </summary>
        internal string GetString(string key, params object[] values)
        {
            string format = GetString(key);
            try
            {
                return string.Format(format, values);
            }
            catch
            {
                return key;
            }
        }

        /// <summary>
        /// Static initializers run in textual order, so this value is already set when
        /// EnglishStrings interpolates it below. The URL is copied into those strings at type
        /// initialization, so later assignments to this field do not change them.
        /// </summary>
        internal static string DocumentationUrl = "https://developer.vendor.example/licensing";

        /// <summary>
        /// Holds the English templates and is also the fallback for any key missing from the
        /// selected table. Interpolated entries escape placeholders as {{0}}, so the stored text
        /// still contains {0} for the later string.Format. In body texts, asterisk-wrapped words
        /// become the starred segments that ParseHyperlinks emits.
        /// </summary>
        internal static readonly System.Collections.Generic.Dictionary<string, string> EnglishStrings
            = new System.Collections.Generic.Dictionary<string, string>()
        {
            { "DialogTitle", "About Licenses" },

            // Design-time messages (no licences)
            {
                "DialogHeader_Design_No",
            "{0} License Not Found.\r\nDeveloper license required."
            },

            {
                "DialogBody_Design_No",
                    $"Activate a {{0}} developer license on this device to continue working with {{0}}.\r\nClick the \"Run the license tool\" button below and follow the steps to activate the license using your serial key.\r\nIf you have already activated a valid license *on this device*, please <refer to the documentation>({DocumentationUrl}) for troubleshooting steps."
            },

            // Runtime message (no license)
            {
                "DialogHeader_Runtime_No",
                "{0} License Not Found.\r\nApplication execution terminated."
            },
            {
                "DialogBody_Runtime_No",
                $"A license for {{0}} could not be found in the application run-time.\r\nActivate a {{0}} license on the build machine then rebuild the project to apply the license.\r\nIf you already own a license and have verified that it is activated *on the device that built this application*, please <refer to the documentation>({DocumentationUrl}) for troubleshooting steps."
            },

            // Design-time messages (trial)
            {
                "DialogHeader_Design_Trial",
                "{0} Trial Version.\r\nYou have {1} days left in your trial period."
            },
            {
                "DialogBody_Design_Trial",
                "This device contains a trial license for {0}.\r\nTo continue developing with {0} after the trial expires, activate a valid {0} developer license on this device.\r\nThis dialog will *not* be displayed on a device with a full license."
            },

            // Runtime messages (trial)
            {
                "DialogHeader_Runtime_Trial",
                "Application Built with a {0} Trial License.\r\nThis application will stop running in {1} days."
            },
            {
                "DialogBody_Runtime_Trial",
                "This application was built using a {0} trial license.\r\nTo continue developing and using this application after expiration, activate a valid {0} developer license on the build machine and rebuild the application.\r\nThis dialog will *not* be displayed in an application built with a full license."
            },

            // Design-time messages (licensed)
            {
                "DialogHeader_Design_Valid", "{0} license is valid."
            },
            {
                "DialogBody_Design_Valid",
                "This device contains a valid license for {0}.\nYou can continue developing with {0} without any restrictions."
            },

            // Runtime messages (licensed)
            {
                "DialogHeader_Runtime_Valid",
                "Application Built with a Valid {0} License.\r\n"
            },
            {
                "DialogBody_Runtime_Valid",
                $"This application was built with a valid {{0}} license.\r\nIf you are still running into licensing issues, please <refer to the documentation>({DocumentationUrl}) for troubleshooting steps and <contact support>(https://developer.vendor.example/my-account/my-support/) if the issue persists."
            },
            // Design-time messages (expired)
            {
                "DialogHeader_Design_Expired",
                "{0} Trial Period Expired.\r\nDeveloper license Required."
            },
            {
                "DialogBody_Design_Expired",
                $"Your trial period for {{0}} has expired.\r\nTo continue developing with {{0}}, activate a valid {{0}} developer license on this device.\r\nIf you already own a license and have verified that it is activated *on this device*, please <refer to the documentation>({DocumentationUrl}) for troubleshooting steps."
            },

            // Runtime messages (expired)
            {
                "DialogHeader_Runtime_Expired",
                "{0} Trial Period Expired.\r\nApplication execution terminated."
            },
            {
                "DialogBody_Runtime_Expired",
                "This application was built using a {0} trial license that has expired.\r\nTo continue developing and using this application, activate a valid {0} developer license on the build machine and rebuild the application.\r\nThis dialog will *not* be displayed in an application built with a full license.\r\nIf you own a valid license and have verified that it is activated *on the device that built this application*, please <refer to the documentation>(link to corresponding licensing docs) for troubleshooting steps."
            },

            // UI labels
            { "Label_Details", "Details" },
                        { "Label_OK", "OK" },
            { "Label_About", "About" },

            // Links
            { "LinkDoc", "Documentation" },
            { "LinkDocUrl", "https://developer.vendor.example/docs/win/" },

            { "LinkFAQ", "Licensing FAQ" },
            { "LinkFAQUrl", "https://developer.vendor.example/docs/license/online-license/faqs" },

            { "LinkPurchase", "Purchase a License" },
            { "LinkPurchaseUrl", "https://developer.vendor.example/pricing" },

            { "LinkContact", "Contact Sales" },
            { "LinkContactUrl", "https://developer.vendor.example/contact" },

            { "LinkTool", "Run the license tool" },

            { "DialogDetails", "Assembly Name: {0}\r\nAssembly Version: {1}\r\nBuild Machine: {2}\r\nBuild Date: {3:d}\r\nSerial Key: {4}" }
        };

        /// <summary>
        /// Holds the Japanese templates, chosen when UiLanguage equals LicenseSource.File. They use
        /// the same keys and placeholder numbers as EnglishStrings, so callers pass the same values
        /// whatever the language. Entries are plain literals, some joined with +, and not
        /// interpolated, so {0} is written without escaping.
        /// </summary>
        internal static readonly System.Collections.Generic.Dictionary<string, string> JapaneseStrings
    = new System.Collections.Generic.Dictionary<string, string>()
    {
        { "DialogTitle", "ライセンスについて" },

        // Design-time messages (no license)
        { "DialogHeader_Design_No", "{0}のライセンスが見つかりません。\r\n開発者ライセンスが必要です。" },
        {
            "DialogBody_Design_No",
            "このデバイスで{0}の開発者ライセンスを有効化して、{0}での作業を続行してください。\r\n"
            + "シリアルキーをお手元にご用意の上、下記の「ライセンスツールを実行」ボタンをクリックし、有効化の手順に従ってください。\r\n"
            + "*このデバイス*にライセンスが有効化されていることを確認されている場合は、トラブルシューティングの手順について<ドキュメントを参照してください>(リンク先は対応するライセンス関連ドキュメント)。"
        },

        // Runtime message (no license)
        { "DialogHeader_Runtime_No", "{0}のライセンスが見つかりません。\r\nアプリケーションの実行を終了します。" },
        {
            "DialogBody_Runtime_No",
            "アプリケーション内で{0}のライセンスが見つかりませんでした。\r\n"
            + "ビルドマシンで{0}のライセンスを有効化し、プロジェクトをリビルドして{0}での作業を続行してください。\r\n"
            + "*このアプリケーションをビルドしたデバイス*にライセンスが有効化されていることを確認されている場合は、トラブルシューティングの手順について<ドキュメントを参照してください>(リンク先は対応するライセンス関連ドキュメント)。"
        },

        // Design-time messages (trial)
        { "DialogHeader_Design_Trial", "{0} トライアル版です。\r\nトライアル期間は残り{1}日間です。" },
        {
            "DialogBody_Design_Trial",
            "このデバイスには{0}のトライアルライセンスが適用されています。\r\n"
            + "有効期限後も{0}での開発を続行するには、このデバイスで{0}の正式な開発者ライセンスを有効化してください。\r\n"
            + "正式なライセンスが適用されているデバイスでは、このダイアログは表示*されません*。"
        },

        // Runtime messages (trial)
        { "DialogHeader_Runtime_Trial", "このアプリケーションは{0}のトライアルライセンスでビルドされています。\r\nあと{1}日で実行できなくなります。" },
        {
            "DialogBody_Runtime_Trial",
            "このアプリケーションは{0}のトライアルライセンスでビルドされています。\r\n"
            + "有効期限後も{0}での開発およびこのアプリケーションの利用を続行するには、ビルドマシンで{0}の正式な開発者ライセンスを有効化し、アプリケーションをリビルドしてください。\r\n"
            + "正式なライセンスでビルドされたアプリケーションでは、このダイアログは表示*されません*。"
        },

        // Design-time messages (licensed)
        { "DialogHeader_Design_Valid", "{0}のライセンスは有効です。" },
        {
            "DialogBody_Design_Valid",
            "このデバイスには{0}の有効なライセンスが適用されています。\r\n"
            + "制限なく{0}での開発を続行できます。"
        },

        // Runtime messages (licensed)
        { "DialogHeader_Runtime_Valid", "このアプリケーションは有効な{0}ライセンスでビルドされています。\r\n" },
        {
            "DialogBody_Runtime_Valid",
            "このアプリケーションは有効な{0}ライセンスでビルドされています。\r\n"
            + "ライセンスに関する問題が解決しない場合は、トラブルシューティングの手順について<ドキュメントを参照し>(リンク先は対応するライセンス関連ドキュメント)、それでも解決しない場合は<サポートにお問い合わせください>(https://developer.vendor.example/my-account/my-support/)。"
        },

        // Design-time messages (expired)
        { "DialogHeader_Design_Expired", "{0}のトライアル期間が終了しました。\r\n開発者ライセンスが必要です。" },
        {
            "DialogBody_Design_Expired",
            "{0}のトライアル期間が終了しました。\r\n"
            + "{0}での開発を続行するには、このデバイスで{0}の正式な開発者ライセンスを有効化してください。\r\n"
            + "*このデバイス*にライセンスが有効化されていることを確認されている場合は、トラブルシューティングの手順について<ドキュメントを参照してください>(リンク先は対応するライセンス関連ドキュメント)。"
        },

        // Runtime messages (expired)
        { "DialogHeader_Runtime_Expired", "{0}のトライアル期間が終了しました。\r\nアプリケーションの実行を終了します。" },
        {
            "DialogBody_Runtime_Expired",
            "このアプリケーションは有効期限が切れた{0}のトライアルライセンスでビルドされています。\r\n"
            + "{0}での開発およびこのアプリケーションの利用を続行するには、ビルドマシンで{0}の正式な開発者ライセンスを有効化し、アプリケーションをリビルドしてください。\r\n"
            + "正式なライセンスでビルドされたアプリケーションでは、このダイアログは表示*されません*。\r\n"
            + "*このアプリケーションをビルドしたデバイス*にライセンスが有効化されていることを確認されている場合は、トラブルシューティングの手順について<ドキュメントを参照してください>(リンク先は対応するライセンス関連ドキュメント)。"
        },

        // UI labels
        { "Label_Details", "詳細" },
        {"Label_OK", "OK" },
        { "Label_About", "バージョン情報" },

        // Links
        { "LinkDoc", "ドキュメント" },
        { "LinkDocUrl", "" },

        { "LinkFAQ", "ライセンスFAQ" },
        { "LinkFAQUrl", "" },

        {"LinkPurchase", "ライセンスを購入" },
        { "LinkPurchaseUrl", "https://developer.vendor.example/pricing" },

        { "LinkContact", "営業に問い合わせ" },
        { "LinkContactUrl", "https://developer.vendor.example/contact" },

        { "LinkTool", "ライセンスツールを実行" },

        { "DialogDetails", "アセンブリ名: {0}\r\nアセンブリバージョン: {1}\r\nビルドマシン: {2}\r\nビルド日: {3:d}\r\nシリアルキー: {4}" }
    };

        /// <summary>
        /// Holds the Chinese templates, chosen when UiLanguage equals LicenseSource.Server. They
        /// share the key set and placeholder numbering of the other two tables, including {1} in
        /// the trial headers and {0} to {4} in DialogDetails, so every call site works unchanged.
        /// </summary>
        internal static readonly System.Collections.Generic.Dictionary<string, string> ChineseStrings
    = new System.Collections.Generic.Dictionary<string, string>()
    {
        { "DialogTitle", "关于授权码" },

        // Design-time messages (no license)
        { "DialogHeader_Design_No", "未找到 {0} 授权码。\r\n需要开发者授权许可。" },
        {
            "DialogBody_Design_No",
            "请在此设备上激活 {0} 开发授权，以继续使用 {0}。\r\n"
            + "准备好授权码后，请点击下方的“运行授权码工具”按钮并按照步骤激活。\r\n"
            + "如果您确信拥有正确的授权码并已验证其*已在此设备上完成激活*，请联系<技术支持与服务>(https://www.vendor-cn.example/support)以协助排查故障。"
        },

        // Runtime message (no license)
        { "DialogHeader_Runtime_No", "未找到 {0} 授权码。\r\n应用程序执行已终止。" },
        {
            "DialogBody_Runtime_No",
            "在应用程序中找不到 {0} 的授权码。\r\n"
            + "请在执行编译的设备上激活正式的 {0} 授权码，然后重新编译此项目以继续使用 {0}。\r\n"
            + "如果您确信拥有正确的授权码并已验证其*已在此设备上完成激活*，请联系<技术支持与服务>(https://www.vendor-cn.example/support)以协助排查故障。"
        },

        // Design-time messages (trial)
        { "DialogHeader_Design_Trial", "{0} 试用版。\r\n您的试用期间还剩 {1} 天。" },
        {
            "DialogBody_Design_Trial",
            "此设备包含 {0} 的试用授权码。\r\n"
            + "若要在试用期间结束后继续使用 {0} 进行开发，请在此设备上激活正式的 {0} 开发者授权码。\r\n"
            + "在拥有正式授权码的设备上*不会*显示此对话框。"
        },

        // Runtime messages (trial)
        { "DialogHeader_Runtime_Trial", "应用程序使用 {0} 试用授权码生成。\r\n应用程序将在 {1} 天后无法运行。" },
        {
            "DialogBody_Runtime_Trial",
            "此应用程序是使用 {0} 的试用授权码生成的。\r\n"
            + "若要在试用期间结束后继续使用 {0} 开发和运行此应用程序，请在执行编译的设备上激活正式的 {0} 授权码并重新生成应用程序。\r\n"
            + "在使用正式授权码生成的应用程序中*不会*显示此对话框。"
        },

        // Design-time messages (licensed)
        { "DialogHeader_Design_Valid", "{0} 授权码有效。" },
        {
            "DialogBody_Design_Valid",
            "此设备包含有效的 {0} 授权码。\r\n"
            + "您可以无限制地继续使用 {0} 进行开发。"
        },

        // Runtime messages (licensed)
        { "DialogHeader_Runtime_Valid", "应用程序使用有效的 {0} 授权码生成。\r\n" },
        {
            "DialogBody_Runtime_Valid",
            "此应用程序是使用有效的 {0} 授权码生成的。\r\n"
            + "如果您仍然遇到授权问题，请联系<技术支持与服务>(https://www.vendor-cn.example/support)以协助排查故障。"
        },

        // Design-time messages (expired)
        { "DialogHeader_Design_Expired", "{0} 试用期间已结束。\r\n需要开发者授权许可。" },
        {
            "DialogBody_Design_Expired",
            "您的 {0} 试用期间已结束。\r\n"
            + "要继续使用 {0} 进行开发，请在此设备上激活正式的 {0} 开发者授权码。\r\n"
            + "如果您确信拥有正确的授权码并已验证其*已在此设备上完成激活*，请联系<技术支持与服务>(https://www.vendor-cn.example/support)以协助排查故障。"
        },

        // Runtime messages (expired)
        { "DialogHeader_Runtime_Expired", "{0} 试用期间已结束。\r\n应用程序执行已终止。" },
        {
            "DialogBody_Runtime_Expired",
            "此应用程序是使用已过期的 {0} 试用授权码生成的。\r\n"
            + "要继续使用 {0} 开发和运行此应用程序，请在编译设备上激正式的 {0} 开发者授权码并重新生成应用程序。\r\n"
            + "在使用正式授权码生成的应用程序中*不会*显示此对话框。\r\n"
            + "如果您确信拥有正确的授权码并已验证其*已在此设备上完成激活*，请联系<技术支持与服务>(https://www.vendor-cn.example/support)以协助排查故障。"
        },

        // UI labels
        { "Label_Details", "详细信息" },
        { "Label_OK", "确定" },
                { "Label_About", "关于" },
                // Links
                { "LinkDoc", "文档" },
        { "LinkDocUrl", "" },

        { "LinkFAQ", "授权常见问题" },
        { "LinkFAQUrl", "" },

        { "LinkPurchase", "购买授权码" },
        { "LinkPurchaseUrl", "https://www.vendor-cn.example/support#goumaizixun" },

        { "LinkContact", "联系销售" },
        { "LinkContactUrl", "https://www.vendor-cn.example/support#goumaizixun" },

        { "LinkTool", "运行授权码工具" },

        { "DialogDetails", "程序集名称: {0}\r\n程序集版本: {1}\r\n编译设备: {2}\r\n生成日期: {3:d}\r\n授权码: {4}" }
    };



        /// <summary>
        /// Each of these four helpers resolves one URL key in the current language and passes it to
        /// OpenUrl. This is the same path the lambdas in GetDetailLinks take.
        /// </summary>
        private void OpenDocumentationLink()
        {
            OpenUrl(GetString("LinkDocUrl"));
        }

        private void OpenFaqLink()
        {
            OpenUrl(GetString("LinkFAQUrl"));
        }

        private void OpenPurchaseLink()
        {
            OpenUrl(GetString("LinkPurchaseUrl"));
        }

        private void OpenContactLink()
        {
            OpenUrl(GetString("LinkContactUrl"));
        }


        /// <summary>
        /// Splits a message into LicenseRequest segments in reading order. Text between matches
        /// becomes segments with false and an empty third argument. A starred match gives its inner
        /// text with true. A bracket-then-parenthesis match gives the bracket text with false, and
        /// the parenthesised part as the third argument.
        /// </summary>
        private static System.Collections.Generic.List<LicenseRequest> ParseHyperlinks(string message)
        {
            var result = new System.Collections.Generic.List<LicenseRequest>();

            // Regex pattern for [text](url) OR *text*
            string pattern = @"(\[.*?\]\(.*?\)|\*.*?\*)";

            // The lazy .*? stops at the first closing marker. Because . does not match \n, a pair
            // of markers split across a line break stays plain text. A lone * without a partner
            // also remains inside a plain segment.
            var matches = System.Text.RegularExpressions.Regex.Matches(message, pattern);
            int lastIndex = 0;

            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                // Add plain text before this match
                if (match.Index > lastIndex)
                {
                    // Emits the gap since the previous match. Adjacent matches leave no gap, so no
                    // empty plain segment is added.
                    result.Add(new LicenseRequest(message.Substring(lastIndex, match.Index - lastIndex), false, ""));
                }

                var linkText = match.Value;

                if (linkText.StartsWith("[") && linkText.Contains("]("))
                {
                    // Markdown-style link
                    int closingBracket = linkText.IndexOf(']');
                    int openParen = linkText.IndexOf('(');
                    string text = linkText.Substring(1, closingBracket - 1);
                    // For "[Docs](u)", closingBracket is 5 and openParen is 6. That gives text
                    // "Docs" and url Substring(7, 9 - 6 - 2) = "u", which drops the closing
                    // parenthesis.
                    string url = linkText.Substring(openParen + 1, linkText.Length - openParen - 2);

                    result.Add(new LicenseRequest(text, false, url));
                }
                else if (linkText.StartsWith("*") && linkText.EndsWith("*"))
                {
                    // Italics
                    var inner = linkText.Substring(1, linkText.Length - 2);
                    // Strips both asterisks, so "**" yields an empty segment flagged true.
                    result.Add(new LicenseRequest(inner, true, ""));
                }

                // Trace for "a *b* c": the match sits at index 2 with length 3, so "a " was added
                // before it and "b" was added here. lastIndex becomes 5, and " c" is added after
                // the loop.
                lastIndex = match.Index + match.Length;
            }

            // Add remaining plain text
            if (lastIndex < message.Length)
            {
                // Adds the tail after the last match. For a message with no matches this is the
                // whole message, and an empty message leaves the list empty.
                result.Add(new LicenseRequest(message.Substring(lastIndex), false, ""));
            }

            return result;
        }

        #endregion
    }
}
