/*
 * Finds product folders and license files under a per-user data root and a shared data root, reads
 * them through helpers guarded by named mutexes, and turns each license file into a ranked entry.
 * ProductRegistry drives loading: it merges folder and file names from both roots, asks
 * LicenseVerifier to load each license, checks the key and machine binding, and sorts the
 * resulting entries with LicenseEntry.CompareEntries. LicenseEntry and its two subclasses derive
 * edition, features, grace period, expiry and a severity Status from the license's Notes and Extra
 * text through ValueExtractor. ProductLicenseProvider plugs into the component licensing model: it
 * builds a ProviderLicense, whose best entry sets its key, status and validity, and then saves,
 * notifies or enforces according to that status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

/// <summary>
/// Keeps the loaded products as static state. Reload swaps in a new list rather than clearing the
/// old one, so a caller still holding the previous list keeps the old snapshot.
/// </summary>
internal static class ProductRegistry
{
    private static List<LicenseFile> products;

    /// <summary>
    /// Filled by GetMachineContext on first use and never reset, not even by Reload.
    /// </summary>
    private static ClientInfo machineContext;

    public static List<LicenseFile> Products
    {
        get
        {
            return products;
        }
        private set
        {
            products = value;
        }
    }

    static ProductRegistry()
    {
        Products = new List<LicenseFile>();
    }

    /// <summary>
    /// Builds the set of product folder names found under the products folder of either root, loads
    /// each one once, and drops any product whose loading threw.
    /// </summary>
    public static void Reload()
    {
        Products = new List<LicenseFile>();
        // Case-insensitive, so a folder "Foo" under the local root and "FOO" under the shared root
        // produce a single product.
        HashSet<string> value = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        string text = Path.Combine(LicenseStorage.LocalDataRoot, LicenseStorage.ProductsFolder);
        if (Directory.Exists(text))
        {
            string[] directories = Directory.GetDirectories(text);
            foreach (string path in directories)
            {
                value.Add(Path.GetFileName(path));
            }
        }
        string text2 = Path.Combine(LicenseStorage.SharedDataRoot, LicenseStorage.ProductsFolder);
        // The roots are equal when the shared root falls back to the per-user location (see the
        // LicenseStorage constructor), and this check stops the same folder being scanned twice.
        if (text2 != text && Directory.Exists(text2))
        {
            string[] directories = Directory.GetDirectories(text2);
            foreach (string path2 in directories)
            {
                value.Add(Path.GetFileName(path2));
            }
        }
        ClientInfo context = GetMachineContext();
        foreach (string item in value)
        {
            // LoadProduct returns null after printing the exception message, so one unreadable
            // product does not stop the others from loading.
            LicenseFile product = LoadProduct(item, context);
            if (product != null)
            {
                Products.Add(product);
            }
        }
        // Orders products ordinally by their upper-case name, so the list order does not depend on
        // directory enumeration order.
        Products.Sort((LicenseFile p1, LicenseFile p2) => string.CompareOrdinal(p1.NameUpper, p2.NameUpper));
    }

    /// <summary>
    /// Uses only the last segment of the path as the product name, so "C:\data\Foo" loads "Foo". A
    /// path ending in a separator yields an empty name.
    /// </summary>
    public static LicenseFile FindProduct(string path)
    {
        string name = Path.GetFileName(path);
        ClientInfo context = GetMachineContext();
        return LoadProduct(name, context);
    }

    public static ClientInfo GetMachineContext()
    {
        if (machineContext != null)
        {
            return machineContext;
        }
        // Reads the machine id file from the config folder. It must hold 32 hex digits ("N"
        // format); otherwise TryParseExact leaves Guid.Empty and the context carries that empty
        // id.
        Guid.TryParseExact(LicenseStorage.ReadStoredText(LicenseStorage.ConfigExtension, LicenseStorage.MachineIdFileName), "N", out var result);
        machineContext = new ClientInfo(Environment.MachineName, result, Environment.UserName, Environment.UserDomainName, Environment.OSVersion.ToString(), "");
        return machineContext;
    }

    /// <summary>
    /// Info must load before licenses, because LoadLicenses compares keys using the product's
    /// upper-case name, and usage data must be present for trial expiry lookups.
    /// </summary>
    private static LicenseFile LoadProduct(string name, ClientInfo context)
    {
        try
        {
            LicenseFile product = new LicenseFile(name);
            LoadProductInfo(product);
            LoadProductData(product);
            LoadLicenses(product, context);
            return product;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            return null;
        }
    }

    /// <summary>
    /// Expects an XML document whose root element is Product, with Code, Name and Guid attributes.
    /// A missing file, empty text or a different root leaves the product data unchanged.
    /// </summary>
    private static void LoadProductInfo(LicenseFile product)
    {
        string text = LicenseStorage.ReadStoredText(product.FilePath, LicenseStorage.ProductInfoFileName);
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        try
        {
            XElement xElement = XDocument.Parse(text).Element("Product");
            if (xElement == null)
            {
                return;
            }
            string text2 = (xElement.Attribute("Code")?.Value ?? string.Empty).Trim();
            string text3 = (xElement.Attribute("Name")?.Value ?? string.Empty).Trim();
            string s = (xElement.Attribute("Guid")?.Value ?? string.Empty).Trim();
            // Applies the attributes only when Code equals the product's folder name, ignoring
            // case, so an info file copied from another product is ignored.
            if (string.Compare(text2, product.NameUpper, StringComparison.OrdinalIgnoreCase) == 0)
            {
                product.Data.Code = text2;
                product.Data.Name = text3;
                // Code and Name are assigned before the Guid is parsed, so a malformed Guid leaves
                // them set while ProductGuid keeps its previous value, and the exception is
                // swallowed below.
                product.Data.ProductGuid = Guid.Parse(s);
            }
        }
        catch
        {
        }
    }

    private static void LoadProductData(LicenseFile product)
    {
        string text = LicenseStorage.ReadStoredText(product.FilePath, LicenseStorage.ProductDataExtension);
        if (!string.IsNullOrEmpty(text))
        {
            product.Usage.Text = text;
        }
    }

    /// <summary>
    /// Collects license keys, meaning file names without the license extension, from the product
    /// folder under both roots, then builds one entry per key.
    /// </summary>
    private static void LoadLicenses(LicenseFile product, ClientInfo context)
    {
        // Uses the default ordinal comparer, so keys that differ only in case stay separate
        // entries, unlike the case-insensitive product name set in Reload.
        HashSet<string> hashSet = new HashSet<string>();
        string text = Path.Combine(LicenseStorage.LocalDataRoot, product.FilePath);
        if (Directory.Exists(text))
        {
            string[] files = Directory.GetFiles(text, "*" + LicenseStorage.LicenseExtension);
            if (files != null && files.Length != 0)
            {
                string[] array = files;
                foreach (string path in array)
                {
                    string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
                    hashSet.Add(fileNameWithoutExtension);
                }
            }
        }
        string text2 = Path.Combine(LicenseStorage.SharedDataRoot, product.FilePath);
        if (text2 != text && Directory.Exists(text2))
        {
            string[] files = Directory.GetFiles(text2, "*" + LicenseStorage.LicenseExtension);
            if (files != null && files.Length != 0)
            {
                string[] array = files;
                foreach (string path2 in array)
                {
                    string fileNameWithoutExtension2 = Path.GetFileNameWithoutExtension(path2);
                    hashSet.Add(fileNameWithoutExtension2);
                }
            }
        }
        foreach (string item in hashSet)
        {
            try
            {
                // ReadStoredText prefers the shared root, so when both roots hold the same key,
                // the shared copy is the one verified.
                string text3 = LicenseStorage.ReadStoredText(product.FilePath, item + LicenseStorage.LicenseExtension);
                License2 license = LicenseVerifier.LoadLicense(text3, context.DeviceId, context.MachineName, product.NameUpper);
                // A license that fails verification, or does not match its file name and this
                // machine, still produces an entry with a null license. Its Status is Error, so it
                // remains visible to the user.
                if (license == null || !MatchesKey(item, context, license))
                {
                    product.Entries.Add(new ProductLicenseEntry(product, item, null, null));
                }
                else
                {
                    product.Entries.Add(new ProductLicenseEntry(product, item, license, text3));
                }
            }
            catch
            {
            }
        }
        product.Entries.Sort(LicenseEntry.CompareEntries);
    }

    /// <summary>
    /// Accepts a license only if its backup key, or failing that its CustomerName, normalises to
    /// the file name key and the license binds to this machine.
    /// </summary>
    private static bool MatchesKey(string key, ClientInfo context, License2 license)
    {
        string licenseKey = LicenseEntry.ReadBackupKey(license);
        if (string.IsNullOrEmpty(licenseKey))
        {
            licenseKey = license.CustomerName;
        }
        LicenseKey.TryNormalizeKey(ref licenseKey, false, true, "");
        // Wildcard characters become zeros before comparing, so a license key "AB*1" matches the
        // file "AB01".
        licenseKey = licenseKey.Replace('*', '0');
        if (string.Compare(key, licenseKey, StringComparison.OrdinalIgnoreCase) != 0)
        {
            return false;
        }
        if (!MatchesMachine(context, license))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true in one of three cases: the device id and machine name both match this machine;
    /// the license carries the ProductClient identity and its Shared flag is set; or it carries the
    /// ProductClient device id and its Edition is "*" followed by this machine's client hash.
    /// </summary>
    private static bool MatchesMachine(ClientInfo context, License2 license)
    {
        if (license.DeviceId == context.DeviceId && string.Compare(license.Edition, context.MachineName, StringComparison.OrdinalIgnoreCase) == 0)
        {
            return true;
        }
        if (license.DeviceId == LicenseVerifier.ProductClient.DeviceId)
        {
            if (string.Compare(license.Edition, LicenseVerifier.ProductClient.MachineName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Matching the ProductClient name decides the result on its own here: without the
                // Shared flag it returns false, even if the hash form would also have matched.
                return license.Flags.IsShared;
            }
            if (string.Compare(license.Edition, string.Format("*{0}", ClientHashing.ComputeClientHash(context)), StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes the product info XML to the shared root, then records the license's subject in the
    /// usage data and saves that data.
    /// </summary>
    public static void SaveProduct(LicenseFile product, License2 license)
    {
        LicenseStorage.WriteStoredText(product.FilePath, LicenseStorage.ProductInfoFileName, string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><Product Name=\"{0}\" Code=\"{1}\" Guid=\"{2:N}\" />", product.Data.Name, product.Data.Code, product.Data.ProductGuid));
        // Re-reads usage text from disk before refreshing, so changes saved by another process
        // since loading are kept rather than overwritten.
        if (LicenseStorage.HasStoredFile(product.FilePath, LicenseStorage.ProductDataExtension))
        {
            product.Usage.Text = LicenseStorage.ReadStoredText(product.FilePath, LicenseStorage.ProductDataExtension);
        }
        product.Usage.Refresh();
        if (license != null)
        {
            product.Usage.Record(license.SubjectId);
        }
        // A null usage text is written as an empty string, because WriteStoredText skips null text
        // and would leave the old file in place.
        LicenseStorage.WriteStoredText(product.FilePath, LicenseStorage.ProductDataExtension, product.Usage.Text ?? "");
    }
}

/// <summary>
/// Resolves the two storage roots once and provides the file operations used for products, licenses
/// and logs. Reads prefer the shared root, and writes always go to the shared root.
/// </summary>
internal static class LicenseStorage
{
    public static readonly string LicensePathVariable;

    public static readonly string AppFolderName;

    public static readonly string ClientExecutableName;

    public static readonly string LocalDataRoot;

    public static readonly string SharedDataRoot;

    public static readonly string ProductsFolder;

    public static readonly string LogsFolder;

    public static readonly string DisableMarkerExtension;

    public static readonly string ConfigExtension;

    public static readonly string DesktopFolderName;

    public static readonly string MachineIdFileName;

    public static readonly string ProductInfoFileName;

    public static readonly string ProductDataExtension;

    public static readonly string TokenExtension;

    public static readonly string LicenseExtension;

    /// <summary>
    /// The shared root is the directory named by the LicensePathVariable environment variable when
    /// that directory exists. Otherwise it is the machine-wide application data folder on Windows
    /// NT and the per-user folder elsewhere. The local root is always per-user, so on non-Windows
    /// systems without the variable, both roots are the same path.
    /// </summary>
    static LicenseStorage()
    {
        LicensePathVariable = "SA3_LIC_PATH";
        AppFolderName = "SA3";
        ClientExecutableName = "sa3client-ui.exe";
        LocalDataRoot = "";
        SharedDataRoot = "";
        ProductsFolder = "products";
        LogsFolder = "logs";
        DisableMarkerExtension = ".disable";
        ConfigExtension = ".config";
        DesktopFolderName = "Desktop";
        // Has the same value as ProductDataExtension. The two files are told apart only by folder,
        // the config folder versus a product folder.
        MachineIdFileName = ".data";
        ProductInfoFileName = ".info";
        ProductDataExtension = ".data";
        TokenExtension = ".token";
        LicenseExtension = ".license";
        string environmentVariable = Environment.GetEnvironmentVariable(LicensePathVariable);
        if (!string.IsNullOrEmpty(environmentVariable) && Directory.Exists(environmentVariable))
        {
            SharedDataRoot = environmentVariable;
        }
        if (string.IsNullOrEmpty(SharedDataRoot))
        {
            SharedDataRoot = Path.Combine(Environment.GetFolderPath((Environment.OSVersion.Platform == PlatformID.Win32NT) ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData), AppFolderName);
        }
        LocalDataRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppFolderName);
    }

    /// <summary>
    /// Returns the file's text from the shared root, or from the local root if only that copy
    /// exists. Returns an empty string when neither file exists.
    /// </summary>
    public static string ReadStoredText(string folder, string fileName)
    {
        string text = string.Empty;
        string text2 = Path.Combine(SharedDataRoot, folder, fileName);
        string text3 = Path.Combine(LocalDataRoot, folder, fileName);
        if (File.Exists(text2))
        {
            text = text2;
        }
        else if (File.Exists(text3))
        {
            text = text3;
        }
        Mutex mutex;
        string result;
        if (!string.IsNullOrEmpty(text))
        {
            // The mutex is named after the bare file name, so every file with that name, in any
            // folder or product, shares one lock across processes.
            mutex = new Mutex(false, fileName);
            // Waits at most five seconds, and the result is not checked before reading.
            mutex.WaitOne(5000);
            try
            {
                result = File.ReadAllText(text);
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }
        else
        {
            result = string.Empty;
        }
        return result;
    }

    /// <summary>
    /// True if the file exists under either root; the local root is checked first.
    /// </summary>
    public static bool HasStoredFile(string folder, string fileName)
    {
        if (!File.Exists(Path.Combine(LocalDataRoot, folder, fileName)))
        {
            return File.Exists(Path.Combine(SharedDataRoot, folder, fileName));
        }
        return true;
    }

    /// <summary>
    /// Writes trimmed text to the shared root only, creating the root and folder as needed. Null
    /// text writes nothing.
    /// </summary>
    public static void WriteStoredText(string folder, string fileName, string text)
    {
        if (text == null)
        {
            return;
        }
        Mutex mutex = new Mutex(false, fileName);
        // Removes any per-user copy first, so later reads and HasStoredFile cannot pick up an
        // older local version.
        if (LocalDataRoot != SharedDataRoot)
        {
            string localPath = Path.Combine(LocalDataRoot, folder, fileName);
            if (File.Exists(localPath))
            {
                mutex.WaitOne(5000);
                try
                {
                    File.Delete(localPath);
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }
        text = text.Trim();
        if (!Directory.Exists(SharedDataRoot))
        {
            Directory.CreateDirectory(SharedDataRoot);
            // Newly created directories get an inheritable full-control rule for the world SID on
            // Windows, so other accounts on the machine can later write under them.
            GrantFullAccessDirectory(SharedDataRoot);
        }
        // From here on, folder holds the full shared-root path rather than the relative folder
        // name.
        folder = Path.Combine(SharedDataRoot, folder);
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
            GrantFullAccessDirectory(folder);
        }
        // Locks on the same file-name mutex that ReadStoredText uses, so a read and a write of the
        // same name do not interleave.
        mutex.WaitOne(5000);
        try
        {
            string text2 = Path.Combine(folder, fileName);
            File.WriteAllText(text2, text);
            GrantFullAccessFile(text2);
        }
        finally
        {
            mutex.ReleaseMutex();
        }
    }

    /// <summary>
    /// Deletes the file from both roots. The second deletion is skipped when the roots are the same
    /// path, because the file is already gone.
    /// </summary>
    public static void DeleteStoredFile(string folder, string fileName)
    {
        string text = Path.Combine(LocalDataRoot, folder, fileName);
        string text2 = Path.Combine(SharedDataRoot, folder, fileName);
        Mutex mutex = new Mutex(false, fileName);
        if (File.Exists(text))
        {
            mutex.WaitOne(5000);
            try
            {
                File.Delete(text);
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }
        if (text2 != text && File.Exists(text2))
        {
            mutex.WaitOne(5000);
            try
            {
                File.Delete(text2);
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }
    }

    /// <summary>
    /// Adds a full-control allow rule for the world SID to the file. Does nothing on platforms
    /// other than Windows NT.
    /// </summary>
    public static void GrantFullAccessFile(string path)
    {
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            FileInfo fileInfo = new FileInfo(path);
            FileSecurity accessControl = fileInfo.GetAccessControl();
            accessControl.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, AccessControlType.Allow));
            fileInfo.SetAccessControl(accessControl);
        }
    }

    public static void GrantFullAccessDirectory(string path)
    {
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            DirectorySecurity accessControl = directoryInfo.GetAccessControl();
            // ContainerInherit and ObjectInherit combined with NoPropagateInherit make the rule
            // apply to the directory and its direct children, but not to deeper descendants.
            accessControl.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            directoryInfo.SetAccessControl(accessControl);
        }
    }

    /// <summary>
    /// Logging counts as enabled only when the logs folder exists and holds no marker file named by
    /// DisableMarkerExtension. Otherwise an empty string is returned.
    /// </summary>
    public static string GetActiveLogsFolder()
    {
        string text = Path.Combine(SharedDataRoot, LogsFolder);
        string path = Path.Combine(text, DisableMarkerExtension);
        if (!Directory.Exists(text) || File.Exists(path))
        {
            return string.Empty;
        }
        return text;
    }

    /// <summary>
    /// Creates the logs folder if needed and removes the disable marker, so GetActiveLogsFolder
    /// will return the folder afterwards.
    /// </summary>
    public static void EnableLogs()
    {
        string text = Path.Combine(SharedDataRoot, LogsFolder);
        string path = Path.Combine(text, DisableMarkerExtension);
        if (!Directory.Exists(text))
        {
            Directory.CreateDirectory(text);
            GrantFullAccessDirectory(text);
        }
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Writes the marker only when the logs folder already exists, so disabling never creates the
    /// folder.
    /// </summary>
    public static void DisableLogs()
    {
        string text = Path.Combine(SharedDataRoot, LogsFolder);
        string text2 = Path.Combine(text, DisableMarkerExtension);
        if (Directory.Exists(text) && !File.Exists(text2))
        {
            File.WriteAllText(text2, string.Empty);
            GrantFullAccessFile(text2);
        }
    }
}

internal static class ValueExtractor
{
    /// <summary>
    /// Pulls a single value from JSON-like text by regex and converts it to T. Empty source, no
    /// match or a failed conversion all return default(T), which is null for string.
    /// </summary>
    internal static T ExtractValue<T>(string source, string key)
    {
        if (string.IsNullOrEmpty(source))
        {
            return default(T);
        }
        // Matches "key" followed by a colon and either a quoted string with no inner quotes or an
        // unsigned integer. With source {"GP": 7}, key GP yields "7", which converts to 7.
        string pattern = "\"" + key + "\"\\s*:\\s*(\"[^\"]*\"|\\d+)";
        Match match = Regex.Match(source, pattern);
        string text = string.Empty;
        if (match.Success)
        {
            text = match.Groups[1].Value;
            // Strips the surrounding quotes, so {"E":"Pro"} yields Pro. A quoted number such as
            // "5" still converts to an int.
            text = text.Trim('"');
        }
        else
        {
            return default(T);
        }
        try
        {
            return (T)Convert.ChangeType(text, typeof(T));
        }
        catch
        {
            return default(T);
        }
    }
}

/// <summary>
/// Common view of one license. Values parsed from the Notes and Extra text are captured once in the
/// constructor, and status, expiry and ordering are computed from the license on each access.
/// </summary>
internal abstract class LicenseEntry
{
    private License2 license;

    private string productName;

    private string edition;

    private HashSet<string> features;

    private int gracePeriod;

    private bool isPerpetual;

    private bool isTrial;

    private string localKey;

    public abstract string NormalizedKey { get; }

    /// <summary>
    /// A null license is allowed: Edition and LocalKey become empty, Features becomes empty,
    /// GracePeriod becomes 0, and both flags become false.
    /// </summary>
    protected LicenseEntry(License2 license, string productName)
    {
        this.license = license;
        this.productName = productName;
        Edition = ValueExtractor.ExtractValue<string>(this.license?.Notes, "E") ?? string.Empty;
        // F holds a comma-separated list. "a,b" gives the features {a, b}, and entries are not
        // trimmed, so "a, b" keeps a leading space on " b".
        string[] featureList = ValueExtractor.ExtractValue<string>(this.license?.Notes, "F")?.Split(',');
        Features = new HashSet<string>(featureList ?? Array.Empty<string>());
        GracePeriod = ValueExtractor.ExtractValue<int>(this.license?.Notes, "GP");
        // P and T count as set only when they equal 1 exactly. Any other number, or a missing key,
        // reads as false.
        IsPerpetual = ValueExtractor.ExtractValue<int>(this.license?.Notes, "P") == 1;
        IsTrial = ValueExtractor.ExtractValue<int>(this.license?.Notes, "T") == 1;
        LocalKey = ValueExtractor.ExtractValue<string>(this.license?.Extra, "LOCAL") ?? string.Empty;
    }

    protected License2 Source => license;

    public string ProductName => productName;

    public Guid ProductId => license?.ProductId ?? Guid.Empty;

    public string SourceCode => license?.CustomerName ?? string.Empty;

    public string BindingKey
    {
        get
        {
            if (license != null)
            {
                return ReadBackupKey(license);
            }
            return string.Empty;
        }
    }

    public DateTimeOffset IssuedAt => license?.IssuedAt ?? DateTimeOffset.MinValue;

    public Version Version => license?.AppVersion ?? new Version();

    /// <summary>
    /// An entry counts as unbound when its application version converts to 0.
    /// ProductDescriptor.IsCompatibleWith accepts such entries for any product version.
    /// </summary>
    public bool IsUnbound
    {
        get
        {
            if (license != null)
            {
                return LicenseCrypto.VersionToUlong(license.AppVersion) == 0;
            }
            return false;
        }
    }

    public string Edition
    {
        get
        {
            return edition;
        }
        private set
        {
            edition = value;
        }
    }

    public HashSet<string> Features
    {
        get
        {
            return features;
        }
        private set
        {
            features = value;
        }
    }

    public int GracePeriod
    {
        get
        {
            return gracePeriod;
        }
        private set
        {
            gracePeriod = value;
        }
    }

    public bool IsPerpetual
    {
        get
        {
            return isPerpetual;
        }
        private set
        {
            isPerpetual = value;
        }
    }

    public bool IsTrial
    {
        get
        {
            return isTrial;
        }
        private set
        {
            isTrial = value;
        }
    }

    public string LocalKey
    {
        get
        {
            return localKey;
        }
        private set
        {
            localKey = value;
        }
    }

    public bool IsConfirmed
    {
        get
        {
            License2 current = license;
            if (current == null)
            {
                return false;
            }
            return current.Flags.IsActivated;
        }
    }

    public bool IsLicensed
    {
        get
        {
            License2 current = license;
            if (current != null)
            {
                return current.Flags.IsActivated;
            }
            return false;
        }
    }

    public bool IsValid
    {
        get
        {
            License2 current = license;
            if (current != null)
            {
                return current.Flags.IsValid;
            }
            return false;
        }
    }

    /// <summary>
    /// Counts whole calendar days between today and the local expiry date. Expiry tomorrow at any
    /// hour gives 1, and expiry yesterday gives -1. Null means no expiry.
    /// </summary>
    public int? DaysRemaining
    {
        get
        {
            DateTimeOffset? expiryDate = ExpiryDate;
            if (!expiryDate.HasValue)
            {
                return null;
            }
            return (expiryDate.Value.LocalDateTime.Date - DateTime.Today.Date).Days;
        }
    }

    /// <summary>
    /// Adds the grace period to the remaining days. For example, -3 remaining with a grace period
    /// of 7 gives 4.
    /// </summary>
    public int? DaysAllowed
    {
        get
        {
            int? daysRemaining = DaysRemaining;
            int num = GracePeriod;
            if (!daysRemaining.HasValue)
            {
                return null;
            }
            return daysRemaining.GetValueOrDefault() + num;
        }
    }

    /// <summary>
    /// The license's expiry converted to local time, or null when there is no license or no expiry.
    /// Subclasses override this to apply a 30-day window.
    /// </summary>
    public virtual DateTimeOffset? ExpiryDate
    {
        get
        {
            License2 current = license;
            if (current == null)
            {
                return null;
            }
            DateTimeOffset? result = current.Flags.ExpiresAt;
            if (!result.HasValue)
            {
                return null;
            }
            return result.GetValueOrDefault().ToLocalTime();
        }
    }

    /// <summary>
    /// Error when there is no license; Information when it never expires or has not yet expired;
    /// Caution while only the grace period remains; Warning after that. For example, 3 days overdue
    /// gives Caution with a grace of 7, and Warning with a grace of 2.
    /// </summary>
    public LicenseSeverity Status
    {
        get
        {
            if (license == null)
            {
                return LicenseSeverity.Error;
            }
            int? daysRemaining = DaysRemaining;
            if (!daysRemaining.HasValue)
            {
                return LicenseSeverity.Information;
            }
            int valueOrDefault;
            int? num;
            int? num2 = (num = daysRemaining);
            if (num2.GetValueOrDefault() >= (valueOrDefault = 0) && num2.HasValue)
            {
                return LicenseSeverity.Information;
            }
            int num3 = GracePeriod;
            num2 = num;
            num = ((!num2.HasValue) ? ((int?)null) : new int?(num2.GetValueOrDefault() + num3));
            valueOrDefault = 0;
            if (num.GetValueOrDefault() >= valueOrDefault && num.HasValue)
            {
                return LicenseSeverity.Caution;
            }
            return LicenseSeverity.Warning;
        }
    }

    /// <summary>
    /// Sort order: null entries go last; then the entry whose Status has the larger underlying
    /// value; then invalid before valid; then more days allowed, with no expiry counting as
    /// 3650000; finally the normalised key in ordinal order.
    /// </summary>
    public static int CompareEntries(LicenseEntry left, LicenseEntry right)
    {
        if (left == right)
        {
            return 0;
        }
        if (left == null || right == null)
        {
            if (left != null)
            {
                return -1;
            }
            return 1;
        }
        if (left.Status != right.Status)
        {
            return (int)right.Status - (int)left.Status;
        }
        if (left.IsValid != right.IsValid)
        {
            if (!left.IsValid)
            {
                return -1;
            }
            return 1;
        }
        int valueOrDefault = left.DaysAllowed.GetValueOrDefault(3650000);
        int valueOrDefault2 = right.DaysAllowed.GetValueOrDefault(3650000);
        if (valueOrDefault != valueOrDefault2)
        {
            // The subtraction puts larger values first. An entry with 40 days allowed sorts ahead
            // of one with 10.
            return valueOrDefault2 - valueOrDefault;
        }
        return string.CompareOrdinal(left.NormalizedKey, right.NormalizedKey);
    }

    /// <summary>
    /// Returns the BK value from Extra in normalised form. Returns an empty string when Extra is
    /// null, the value is missing, or anything throws.
    /// </summary>
    public static string ReadBackupKey(License2 license)
    {
        try
        {
            if (license.Extra != null)
            {
                string text = ValueExtractor.ExtractValue<string>(license.Extra, "BK");
                if (!string.IsNullOrEmpty(text))
                {
                    LicenseKey.TryNormalizeKey(ref text, false, true, "");
                }
                return text ?? string.Empty;
            }
        }
        catch
        {
        }
        return string.Empty;
    }
}

/// <summary>
/// Entry built from a license file in a product folder. Its ProductName and NormalizedKey both come
/// from the file name key rather than from the license.
/// </summary>
internal sealed class ProductLicenseEntry : LicenseEntry
{
    private LicenseFile product;

    private string productName;

    private string normalizedKey;

    public new LicenseFile Source => product;

    public new string ProductName => productName;

    public override string NormalizedKey => normalizedKey;

    /// <summary>
    /// A valid trial expires 30 days after the usage data first saw its subject. For example, first
    /// seen 10 days ago leaves 20 days. Without a usage record, or with one dated more than a day
    /// ahead of now, it uses the license's own expiry.
    /// </summary>
    public override DateTimeOffset? ExpiryDate
    {
        get
        {
            if (IsTrial && IsValid)
            {
                if (base.Source == null)
                {
                    return base.ExpiryDate;
                }
                DateTimeOffset? result = Source.Usage.GetFirstSeen(base.Source.SubjectId);
                if (result.HasValue)
                {
                    DateTimeOffset? dateTimeOffset = result;
                    DateTimeOffset value = DateTimeOffset.UtcNow.AddDays(1.0);
                    if (dateTimeOffset <= value)
                    {
                        value = result.Value;
                        return value.AddDays(30.0);
                    }
                }
            }
            return base.ExpiryDate;
        }
    }

    /// <summary>
    /// Keeps the raw file name key as ProductName and the normalised form as NormalizedKey.
    /// </summary>
    public ProductLicenseEntry(LicenseFile product, string key, License2 license, string licenseText)
        : base(license, licenseText)
    {
        this.product = product;
        this.productName = key;
        LicenseKey.TryNormalizeKey(ref key, true, true, "");
        this.normalizedKey = key;
    }
}

/// <summary>
/// Entry for a license tied to a stored timestamp. Its key is the backup key, or the license's
/// CustomerName when there is no backup key.
/// </summary>
internal sealed class StoredLicenseEntry : LicenseEntry
{
    private DateTimeOffset source;

    private string productName;

    private string normalizedKey;

    public new DateTimeOffset Source => source;

    public new string ProductName => productName;

    public override string NormalizedKey => normalizedKey;

    /// <summary>
    /// For a valid license, a storage time still in the future defers to the license's own expiry;
    /// otherwise the entry expires 30 days after the storage time. An invalid license has no
    /// expiry, so DaysRemaining is null.
    /// </summary>
    public override DateTimeOffset? ExpiryDate
    {
        get
        {
            if (IsValid)
            {
                DateTimeOffset dateTimeOffset = source;
                if (dateTimeOffset > DateTimeOffset.UtcNow)
                {
                    return base.ExpiryDate;
                }
                return dateTimeOffset.AddDays(30.0);
            }
            return null;
        }
    }

    public StoredLicenseEntry(License2 license, string name, DateTimeOffset storedAt, string productName)
        : base(license, name)
    {
        source = storedAt;
        this.productName = productName;
        string bindingKey = base.BindingKey;
        normalizedKey = (string.IsNullOrEmpty(bindingKey) ? base.SourceCode : bindingKey);
    }
}

/// <summary>
/// Base provider for the component licensing model. Subclasses list their products, and the hooks
/// below decide persistence, notification and enforcement from the chosen license's status.
/// </summary>
internal abstract class ProductLicenseProvider : LicenseProvider
{
	private class LicenseNotifier
	{
		public LicenseNotifier(ProductLicenseProvider provider, string key, ProviderLicense license)
		{
			provider.OnLicenseGranted(key, license);
		}
	}

	/// <summary>
	/// Static, so OnLicenseGranted fires at most once per process, across all provider subclasses
	/// and all keys.
	/// </summary>
	private static LicenseNotifier notifier;

	public abstract ProductDescriptor[] Products { get; }

	/// <summary>
	/// The instance argument is used as the license key when it is a string; otherwise the key is
	/// empty.
	/// </summary>
	public sealed override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
	{
		string text = instance as string ?? "";
		bool flag = context.UsageMode == LicenseUsageMode.Runtime;
		// LicenseCatalog can report design mode even when the context says runtime, and that
		// treats the call as design time.
		if (flag && LicenseCatalog.IsDesignMode())
		{
			flag = false;
		}
		ProviderLicense license;
		try
		{
			license = ((!flag) ? CreateDesignTimeLicense(text) : CreateRuntimeLicense(text));
		}
		catch (Exception ex)
		{
			// When exceptions are allowed, IO and access errors are rethrown as new exceptions of
			// the same type with no message or inner exception. Other exceptions are rethrown as
			// they are.
			if (allowExceptions)
			{
				if (ex is IOException)
				{
					throw new IOException();
				}
				if (ex is UnauthorizedAccessException)
				{
					throw new UnauthorizedAccessException();
				}
				throw ex;
			}
			// The fallback license has no entries, so its Status is Critical and IsValid is false.
			// This path is reached only when allowExceptions is false, so the enforcement below
			// never applies to it. An empty Products array makes First throw here.
			license = new ProviderLicense(flag, text, Products.First());
		}
		if (context.UsageMode == LicenseUsageMode.Designtime)
		{
			PersistDesignLicense(context, text, license);
		}
		if (ShouldNotify(text, license))
		{
			NotifyLicenseGranted(text, license);
		}
		// Only Error, Warning and Critical, or any status other than Information and Caution, are
		// enforced. At runtime the application exits; at design time a LicenseException is thrown.
		if (allowExceptions && RequiresEnforcement(text, license))
		{
			if (flag)
			{
				ExitApplication(text, license);
			}
			else
			{
				throw new LicenseException(type);
			}
		}
		return license;
	}

	protected virtual ProviderLicense CreateDesignTimeLicense(string key)
	{
		return LicenseCatalog.CreateRuntimeLicenses(key, Products);
	}

	protected virtual ProviderLicense CreateRuntimeLicense(string key)
	{
		return LicenseCatalog.CreateDesignLicenses(key, Products);
	}

	/// <summary>
	/// Saves the key only when the best entry comes from a product license file and is Information
	/// or Caution. Unlicensed or overdue entries are never persisted.
	/// </summary>
	protected virtual void PersistDesignLicense(LicenseContext context, string key, ProviderLicense license)
	{
		if (!(license.BestEntry is ProductLicenseEntry entry))
		{
			return;
		}
		switch (entry.Status)
		{
		case LicenseSeverity.Information:
		case LicenseSeverity.Caution:
			break;
		default:
			return;
		}
		LicenseCatalog.SaveLicenseKey(context, key, license.Provider, entry);
	}

	public virtual void NotifyLicenseGranted(string key, ProviderLicense license)
	{
		if (notifier == null)
		{
			notifier = new LicenseNotifier(this, key, license);
		}
	}

	/// <summary>
	/// Suppresses notification only for a non-expiring or unexpired entry that is not valid. Every
	/// other status, including Error and Critical, notifies.
	/// </summary>
	protected virtual bool ShouldNotify(string key, ProviderLicense license)
	{
		if (license.Status == LicenseSeverity.Information && !license.IsValid)
		{
			return false;
		}
		return true;
	}

	protected virtual void OnLicenseGranted(string key, ProviderLicense license)
	{
	}

	protected virtual bool RequiresEnforcement(string key, ProviderLicense license)
	{
		if (license.Status != LicenseSeverity.Information)
		{
			return license.Status != LicenseSeverity.Caution;
		}
		return false;
	}

	/// <summary>
	/// Ends the process with exit code 0.
	/// </summary>
	protected virtual void ExitApplication(string key, ProviderLicense license)
	{
		Environment.Exit(0);
	}
}

/// <summary>
/// Describes one licensable product. Providers return an array of these, and a ProviderLicense
/// records which one supplied its best entry.
/// </summary>
internal abstract class ProductDescriptor
{
    public abstract string ProductName { get; }

    public abstract string PublicKey { get; }

    public abstract Guid ProductGuid { get; }

    public abstract Version ProductVersion { get; }

    /// <summary>
    /// Accepts an entry whose version is unbound (converts to 0) or converts to the same number as
    /// this product's version.
    /// </summary>
    public virtual bool IsCompatibleWith(LicenseEntry entry)
    {
        if (LicenseCrypto.VersionToUlong(entry.Version) == 0uL || LicenseCrypto.VersionToUlong(entry.Version) == LicenseCrypto.VersionToUlong(ProductVersion))
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Licensing result that gathers entries from one or more descriptors and exposes the best one's
/// key, edition, status and validity.
/// </summary>
internal sealed class ProviderLicense : License
{
	private bool isRuntime;

	private string productKey;

	private ProductDescriptor provider;

	private LicenseEntry bestEntry;

	private List<LicenseEntry> entries = new List<LicenseEntry>();

	internal bool IsRuntime => isRuntime;

	internal string ProductKey => productKey;

	internal ProductDescriptor Provider => provider;

	internal string ProviderName => Provider.ProductName ?? string.Empty;

	internal LicenseEntry BestEntry => bestEntry;

	internal string Edition
	{
		get
		{
			if (bestEntry != null)
			{
				return bestEntry.Edition;
			}
			return string.Empty;
		}
	}

	public override string LicenseKey
	{
		get
		{
			if (bestEntry != null)
			{
				return bestEntry.NormalizedKey;
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// With no entries, Status is Critical, so RequiresEnforcement treats an empty license as
	/// enforceable.
	/// </summary>
	internal LicenseSeverity Status
	{
		get
		{
			if (bestEntry != null)
			{
				return bestEntry.Status;
			}
			return LicenseSeverity.Critical;
		}
	}

	internal bool IsValid => bestEntry?.IsValid ?? false;

	internal IEnumerable<LicenseEntry> Entries => entries;

	internal ProviderLicense(bool isRuntime, string productKey, ProductDescriptor provider)
	{
		this.isRuntime = isRuntime;
		this.productKey = productKey;
		this.provider = provider;
	}

	/// <summary>
	/// Appends all given entries, but compares only the first against the current best. The caller
	/// must therefore pass entries already sorted with CompareEntries. An empty sequence changes
	/// nothing.
	/// </summary>
	internal void AddEntries(IEnumerable<LicenseEntry> newEntries, ProductDescriptor descriptor)
	{
		if (!newEntries.Any())
		{
			return;
		}
		entries.AddRange(newEntries);
		LicenseEntry first = newEntries.First();
		// Replaces the best entry, and the descriptor that supplied it, only when the newcomer
		// sorts strictly ahead. On a tie, the earlier entry and descriptor stay.
		if (bestEntry == null || LicenseEntry.CompareEntries(first, bestEntry) < 0)
		{
			bestEntry = first;
			provider = descriptor;
		}
	}

	public override void Dispose()
	{
	}
}
