/*
 * Finds the license entries that apply to a product and feature, at run time or at design time,
 * and wraps them in ProviderLicense objects. The run-time path loads a product's license file
 * through ProductRegistry once per uppercased public key and keeps it in licenseFiles. The
 * design-time path composes a qualified name from feature, public key and version. It then gathers
 * keys saved in the LicenseManager context plus lines from ".sa3licx" resources in loaded
 * assemblies, and caches the sorted list in designLicenses. Both paths keep entries with a
 * matching product GUID, a non-error status, the requested feature and a compatible product. Other
 * helpers save a key into a context, detect a design host and launch an activator executable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

internal static class LicenseCatalog
{
    /// <summary>
    /// Keyed by the uppercased product public key. A null file is cached as well, so a product
    /// ProductRegistry cannot find is not searched for again.
    /// </summary>
    private static Dictionary<string, LicenseFile> licenseFiles;
    /// <summary>
    /// Keyed by the string GetQualifiedName builds, holding lists already sorted by
    /// LoadDesignLicenses.
    /// </summary>
    private static Dictionary<string, List<LicenseEntry>> designLicenses;
    /// <summary>
    /// Holds lowercased entry-assembly names that IsDesignMode treats as design hosts.
    /// </summary>
    private static HashSet<string> designHosts;

    static LicenseCatalog()
    {
        licenseFiles = new Dictionary<string, LicenseFile>();
        designLicenses = new Dictionary<string, List<LicenseEntry>>();
        designHosts = new HashSet<string>();
        RegisterDesignHost("UserControlTestContainer");
        RegisterDesignHost("WpfSurface");
        RegisterDesignHost("DesignToolsServer");
        RegisterDesignHost("FxDesignToolsServer");
    }

    /// <summary>
    /// The only member it overrides is AssemblyQualifiedName, so a LicenseContext that keys saved
    /// licenses by type sees the composed product name. No underlying type is passed to
    /// TypeDelegator.
    /// </summary>
    private class LicensedTypeProxy : TypeDelegator
    {
        private string _typeName;
        private string _productName;
        private Version _productVersion;

        public LicensedTypeProxy(string typeName, string productName, Version productVersion)
        {
            this._typeName = typeName;
            this._productName = productName;
            this._productVersion = productVersion;
        }

        public string TypeName
        {
            get
            {
                return this._typeName;
            }
        }

        public string ProductName
        {
            get
            {
                return this._productName;
            }
        }

        public Version ProductVersion
        {
            get
            {
                return this._productVersion;
            }
        }

        public override string AssemblyQualifiedName
        {
            get
            {
                return LicenseCatalog.GetQualifiedName(this._typeName, this._productName, this._productVersion);
            }
        }
    }

    /// <summary>
    /// Callers pass feature as product and public key as edition. For example, feature "Grid", key
    /// "k1" and version 4.0 give "SA3.K1.GRID, 4.0". An empty feature gives "SA3.K1, 4.0". A null
    /// edition throws.
    /// </summary>
    private static string GetQualifiedName(string product, string edition, Version version)
    {
        if (string.IsNullOrEmpty(product))
        {
            return string.Format("SA3.{0}, {1}", edition.ToUpperInvariant(), version);
        }
        else
        {
            return string.Format("SA3.{0}.{1}, {2}", edition.ToUpperInvariant(), product.ToUpperInvariant(), version);
        }
    }

    /// <summary>
    /// The cache is read without a lock first and checked again inside the lock, so at most one
    /// thread loads a given key. Threads that find it already cached skip the lock.
    /// </summary>
    private static IEnumerable<LicenseEntry> GetLicenses(string feature, ProductDescriptor productDescriptor)
    {
        var assemblyQualifiedNameLower = productDescriptor.PublicKey.ToUpperInvariant();
        LicenseFile productLicenseData;
        if (!licenseFiles.TryGetValue(assemblyQualifiedNameLower, out productLicenseData))
        {
            lock (licenseFiles)
            {
                if (!licenseFiles.TryGetValue(assemblyQualifiedNameLower, out productLicenseData))
                {
                    productLicenseData = LicenseCatalog.LoadProductLicenses(assemblyQualifiedNameLower);
                    licenseFiles.Add(assemblyQualifiedNameLower, productLicenseData);
                }
            }
        }

        // Logging failures are swallowed so that diagnostics can never stop a lookup.
        try
        {
            if (LicenseDiagnostics.IsLoggingEnabled())
                LicenseDiagnostics.WriteRuntimeLog(feature, productDescriptor, productLicenseData);
        }
        catch
        {
        }

        // The filter is lazy and runs when ProviderLicense.AddEntries enumerates it. An empty
        // feature accepts entries with any features.
        if (productLicenseData != null)
            return productLicenseData.Entries.Where((lic) => lic.ProductId == productDescriptor.ProductGuid && lic.Status != LicenseSeverity.Error &&
                (string.IsNullOrEmpty(feature) || lic.Features.Contains(feature)) &&
                productDescriptor.IsCompatibleWith(lic));
        return Enumerable.Empty<LicenseEntry>();
    }

    /// <summary>
    /// Returns null when the registry has no product. Otherwise entries whose LocalKey is
    /// "build-only" are removed from the returned object, which is then cached, unless the process
    /// is the license compiler.
    /// </summary>
    private static LicenseFile LoadProductLicenses(string assemblyQualifiedName)
    {
        var temp = ProductRegistry.FindProduct(assemblyQualifiedName);

        if (temp != null)
        {
            if (!LicenseCatalog.IsRunningInLicenseCompiler())
                temp.Entries.RemoveAll((lic) => (string.Compare(lic.LocalKey, "build-only", StringComparison.OrdinalIgnoreCase) == 0));
        }

        return temp;
    }

    /// <summary>
    /// True only when the entry assembly's full name starts with "lc" and ends with one fixed
    /// public key token. Both checks ignore case.
    /// </summary>
    private static bool IsRunningInLicenseCompiler()
    {
        var execAssembly = Assembly.GetEntryAssembly();

        if (execAssembly != null)
        {
            var name = execAssembly.FullName;
            if ((name != null) && name.StartsWith("lc", StringComparison.OrdinalIgnoreCase) && name.EndsWith("PublicKeyToken=b03f5f7f11d50a3a", StringComparison.OrdinalIgnoreCase))
                return true;
        }

        return false;
    }

    internal static ProviderLicense CreateRuntimeLicense(string feature, ProductDescriptor product)
    {
        // False marks the license as a run-time license; the design paths pass true.
        ProviderLicense license = new ProviderLicense(false, feature, product);
        license.AddEntries(LicenseCatalog.GetLicenses(feature, product), product);
        return license;
    }

    /// <summary>
    /// The first product seeds the license and every product adds its entries. An empty array makes
    /// First throw.
    /// </summary>
    internal static ProviderLicense CreateRuntimeLicenses(string feature, params ProductDescriptor[] products)
    {
        ProviderLicense license = new ProviderLicense(false, feature, products.First());
        foreach (var product in products)
            license.AddEntries(LicenseCatalog.GetLicenses(feature, product), product);
        return license;
    }

    private static IEnumerable<LicenseEntry> GetDesignLicenses(string feature, ProductDescriptor productDescriptor)
    {
        // The proxy's qualified name is both the cache key and the type handed to LicenseContext
        // lookups, so cache hits and context lookups use the same identity.
        LicensedTypeProxy searchKey = new LicensedTypeProxy(feature, productDescriptor.PublicKey, productDescriptor.ProductVersion);
        string searchKeyString = searchKey.AssemblyQualifiedName;

        List<LicenseEntry> licenses;
        if (!designLicenses.TryGetValue(searchKeyString, out licenses))
        {
            lock (designLicenses)
            {
                if (!designLicenses.TryGetValue(searchKeyString, out licenses))
                {
                    licenses = LoadDesignLicenses(searchKey);
                    designLicenses.Add(searchKeyString, licenses);
                }

            }
        }

        if (licenses != null)
            return licenses.Where((LicenseEntry lic) => lic.ProductId == productDescriptor.ProductGuid && lic.Status != LicenseSeverity.Error &&
                (string.IsNullOrEmpty(feature) || lic.Features.Contains(feature)) &&
                productDescriptor.IsCompatibleWith(lic));
        return Enumerable.Empty<LicenseEntry>();
    }

    internal static ProviderLicense CreateDesignLicense(string feature, ProductDescriptor product)
    {
        ProviderLicense license = new ProviderLicense(true, feature, product);
        license.AddEntries(LicenseCatalog.GetDesignLicenses(feature, product), product);
        return license;
    }

    internal static ProviderLicense CreateDesignLicenses(string feature, params ProductDescriptor[] products)
    {
        ProviderLicense license = new ProviderLicense(true, feature, products.First());
        foreach (var product in products)
            license.AddEntries(LicenseCatalog.GetDesignLicenses(feature, product), product);
        return license;
    }

    /// <summary>
    /// Context keys are added first and embedded keys after them. The final sort decides the order,
    /// not the loading order.
    /// </summary>
    private static List<LicenseEntry> LoadDesignLicenses(LicensedTypeProxy type)
    {
        List<LicenseEntry> licenses = new List<LicenseEntry>();
        try
        {
            // The current context is cleared and then read back, so the lookup uses whatever
            // LicenseManager then reports. The previous context is put back once loading returns.
            var ctx1 = LicenseManager.CurrentContext;
            LicenseManager.CurrentContext = null;
            LoadFromLicenseContext(licenses, LicenseManager.CurrentContext, type);
            LicenseManager.CurrentContext = ctx1;
        }
        catch
        {
        }

        LoadEmbeddedLicenses(licenses, type);

        // Sorts with LicenseEntry.CompareEntries. The sorted list is what gets cached and logged.
        licenses.Sort(LicenseEntry.CompareEntries);

        try
        {
            if (LicenseDiagnostics.IsLoggingEnabled())
                LicenseDiagnostics.WriteDesignLog(type.ProductName, type.TypeName, licenses);
        }
        catch
        {
        }
        return licenses;
    }

    /// <summary>
    /// Stores four semicolon-joined parts: Unix time in milliseconds, the device id as 32 hex
    /// digits without hyphens ("N"), the Base64Url machine name and the Base64Url product name.
    /// DecodeSavedKey reads back exactly this layout. Nothing is saved when the license or its
    /// product name is null.
    /// </summary>
    internal static void SaveLicenseKey(LicenseContext context, string feature, ProductDescriptor product, ProductLicenseEntry license)
    {
        if (license == null || license.ProductName == null)
            return;

        ClientInfo registrationInfo = ProductRegistry.GetMachineContext();

        List<string> licKeyParts = new List<string>() {
            DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture),
            registrationInfo.DeviceId.ToString("N"),
            LicenseCrypto.Base64UrlEncodeText(registrationInfo.MachineName),
            LicenseCrypto.Base64UrlEncodeText(license.ProductName)
        };

        string licenseKey = string.Join(";", licKeyParts);
        context.SetSavedLicenseKey(
            new LicensedTypeProxy(feature, product.PublicKey, product.ProductVersion),
            licenseKey
        );
    }

    /// <summary>
    /// First asks for a key with no assembly. If none decodes and there is an entry assembly, it
    /// scans the loaded assemblies and stops at the first one holding a non-empty key, whether or
    /// not that key decodes.
    /// </summary>
    private static void LoadFromLicenseContext(List<LicenseEntry> licenses, LicenseContext context, LicensedTypeProxy type)
    {
        {
            var savedLicenseKey = context.GetSavedLicenseKey(type, null);
            var license = DecodeSavedKey(savedLicenseKey, type);
            if (license != null)
            {
                licenses.Add(license);
            }
            else
            {
                var callingAssembly = System.Reflection.Assembly.GetEntryAssembly();

                if (callingAssembly == null)
                    return;

                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    savedLicenseKey = context.GetSavedLicenseKey(type, assembly);

                    if (string.IsNullOrEmpty(savedLicenseKey))
                        continue;

                    bool runtimeLicenseRequired = false;
                    // A key saved by an assembly whose public key token differs from the entry
                    // assembly's is kept only when it is perpetual.
                    if (!LicenseCatalog.HaveSamePublicKeyToken(assembly, callingAssembly))
                        runtimeLicenseRequired = true;//save license is from 3rd party assembly, require valid runtime license
                    license = DecodeSavedKey(savedLicenseKey, type, runtimeLicenseRequired);

                    if (license != null)
                    {
                        licenses.Add(license);
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Needs exactly four parts; any other count returns null. A malformed number or GUID throws,
    /// and the catch in LoadDesignLicenses absorbs it. Part 1 is passed as the GUID and part 2 as
    /// the registration key.
    /// </summary>
    private static StoredLicenseEntry DecodeSavedKey(string savedLicenseKey, LicensedTypeProxy qualifiedType, bool runtimeLicenseRequrired = false)
    {
        if (string.IsNullOrEmpty(savedLicenseKey))
            return null;

        string[] licKeyParts = savedLicenseKey.Split(new char[] { ';' });

        if (licKeyParts.Length != 4)
            return null;

        DateTimeOffset creationDateTime = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(licKeyParts[0], CultureInfo.InvariantCulture));
        Guid licAQName = Guid.Parse(licKeyParts[1]);
        string registrationKey = LicenseCrypto.Base64UrlDecodeText(licKeyParts[2]);
        string info = LicenseCrypto.Base64UrlDecodeText(licKeyParts[3]);

        var licenseData = LicenseVerifier.LoadLicense(info, licAQName, registrationKey, qualifiedType.ProductName);

        if (licenseData == null)
            return null;

        var pLicenseData = new StoredLicenseEntry(licenseData, info, creationDateTime, registrationKey);

        if (runtimeLicenseRequrired)
        {
            if (pLicenseData.IsPerpetual)
                return pLicenseData;
            else
                return null;
        }
        return pLicenseData;
    }

    /// <summary>
    /// False whenever the first assembly has no token, even if neither has one. Tokens are compared
    /// ignoring case.
    /// </summary>
    private static bool HaveSamePublicKeyToken(Assembly assembly1, Assembly assembly2)
    {
        string publicKeyToken1 = GetPublicKeyToken(assembly1);

        if (!string.IsNullOrEmpty(publicKeyToken1))
        {
            var publicKeyToken2 = GetPublicKeyToken(assembly2);
            if (string.Compare(publicKeyToken1, publicKeyToken2, StringComparison.OrdinalIgnoreCase) == 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the token as hex without hyphens, so bytes {0xAB, 0x01} give "AB01". Returns empty
    /// when there is no token or reading it throws.
    /// </summary>
    private static string GetPublicKeyToken(Assembly assembly)
    {
        try
        {
            var key = assembly.GetName().GetPublicKeyToken();
            if ((key != null) && (key.Length > 0))
                return BitConverter.ToString(key).Replace("-", string.Empty);
        }
        catch
        {
        }

        return string.Empty;
    }

    /// <summary>
    /// The entry assembly is read first and counts as its own entry assembly. Every other loaded
    /// assembly is checked against the entry assembly, which may be null.
    /// </summary>
    private static void LoadEmbeddedLicenses(List<LicenseEntry> licenses, LicensedTypeProxy type)
    {
        var entryAssembly = Assembly.GetEntryAssembly();
        if (entryAssembly != null)
        {
            LoadAssemblyLicenses(licenses, type, entryAssembly, entryAssembly);
        }

        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            if (assembly != entryAssembly)
            {
                LoadAssemblyLicenses(licenses, type, assembly, entryAssembly);
            }
        }
    }

    private static void LoadAssemblyLicenses(List<LicenseEntry> licenses, LicensedTypeProxy type, Assembly resAssembly, Assembly entryAssembly)
    {
        // Dynamic assemblies are skipped before their resource names are read.
        if (resAssembly.IsDynamic)
            return;

        foreach (var resName in resAssembly.GetManifestResourceNames())
        {
            if (resName.EndsWith(".sa3licx", StringComparison.OrdinalIgnoreCase))
            {
                // Each resource has its own try, so one unreadable resource does not stop the
                // others.
                try
                {
                    var stream = resAssembly.GetManifestResourceStream(resName);
                    if (stream != null)
                        LoadLicenseStream(licenses, type, resAssembly, entryAssembly, stream);
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>
    /// Only non-empty lines starting with the proxy's ProductName, the public key, are decoded,
    /// ignoring case. Disposing the reader also closes the resource stream.
    /// </summary>
    private static void LoadLicenseStream(List<LicenseEntry> licenses, LicensedTypeProxy type, Assembly resAssembly, Assembly entryAssembly, Stream stream)
    {
        using (StreamReader reader = new StreamReader(stream))
        {
            while (!reader.EndOfStream)
            {
                string line = reader.ReadLine();

                if (string.IsNullOrEmpty(line))
                    continue;

                if (!line.StartsWith(type.ProductName, StringComparison.OrdinalIgnoreCase))
                    continue;

                var gyLicense = LicenseCatalog.DecodeEmbeddedLicense(type, line, resAssembly, entryAssembly);

                if (gyLicense != null)
                    licenses.Add(gyLicense);
            }
        }
    }

    /// <summary>
    /// Needs at least six parts; part 0 is only checked as a prefix. Part 4 is Unix seconds, unlike
    /// the milliseconds in saved context keys. A license is accepted if its context matches the
    /// resource and entry assemblies. It is also accepted if the context names the resource alone
    /// and both assemblies share a token. Failing both, it is accepted only when perpetual. Any
    /// parse error returns null.
    /// </summary>
    private static StoredLicenseEntry DecodeEmbeddedLicense(LicensedTypeProxy type, string savedLicenseKey, Assembly resAssembly, Assembly entryAssembly)
    {
        string[] licKeyParts = savedLicenseKey.Split(new char[] { ';' });

        if (licKeyParts.Length < 6)
            return null;

        try
        {
            string context = LicenseCrypto.Base64UrlDecodeText(licKeyParts[1]);
            Guid registrationKeyHash = Guid.Parse(licKeyParts[2]);
            string registrationKey = LicenseCrypto.Base64UrlDecodeText(licKeyParts[3]);
            DateTimeOffset creationDateTime = DateTimeOffset.FromUnixTimeSeconds(long.Parse(licKeyParts[4], CultureInfo.InvariantCulture));
            string info = LicenseCrypto.Base64UrlDecodeText(licKeyParts[5]);

            var pLicenseData = LicenseVerifier.LoadLicense(info, registrationKeyHash, registrationKey, null);

            if (pLicenseData == null)
                return null;

            StoredLicenseEntry pLicense = new StoredLicenseEntry(pLicenseData, info, creationDateTime, registrationKey);

            if (IsContextValid(resAssembly, entryAssembly, context))
            {
                return pLicense;
            }
            else if (entryAssembly != null && IsContextValid(resAssembly, null, context))
            {
                if (HaveSamePublicKeyToken(resAssembly, entryAssembly))
                    return pLicense;
            }
            if (pLicense.IsPerpetual)
                return pLicense;
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// When the resource assembly is the entry assembly, only module names are checked. Otherwise
    /// the context must begin with the entry's token or name plus "." and that prefix is removed.
    /// For example, entry "MyApp" and context "MyApp.Lib.dll" leave "Lib.dll". The remainder must
    /// then equal the resource token or, after TrimExtension, a module name such as "Lib".
    /// </summary>
    private static bool IsContextValid(Assembly resAssembly, Assembly entryAssembly, string context)
    {
        if (resAssembly == entryAssembly)
            return AssemblyIdentityMatches(resAssembly, true, context);

        if (entryAssembly != null)
        {
            var found = false;
            string publicKeyToken = GetPublicKeyToken(entryAssembly);

            if (!string.IsNullOrEmpty(publicKeyToken))
                found = LicenseCatalog.TrimContextPrefix(ref context, publicKeyToken);

            if (!found)
            {
                var name = entryAssembly.GetName().Name;
                if (!string.IsNullOrEmpty(name))
                    found = LicenseCatalog.TrimContextPrefix(ref context, name);
            }

            if (!found)
                return false;
        }

        string publicKeyToken1 = GetPublicKeyToken(resAssembly);

        if (!string.IsNullOrEmpty(publicKeyToken1) && context.Equals(publicKeyToken1, StringComparison.OrdinalIgnoreCase))
            return true;

        return AssemblyIdentityMatches(resAssembly, false, context);
    }

    private static bool AssemblyIdentityMatches(Assembly assembly, bool checkEntryAssembly, string context)
    {
        // The entry assembly with an empty Location is matched against the executable name from
        // the first command-line argument. Modules named in angle brackets are compared by
        // ScopeName instead.
        context = LicenseCatalog.TrimExtension(context);

        if (string.IsNullOrEmpty(assembly.Location) &&
            checkEntryAssembly && (assembly == Assembly.GetEntryAssembly()) &&
            (string.Compare(LicenseCatalog.TrimExtension(new FileInfo(Environment.GetCommandLineArgs()[0]).Name), context, StringComparison.OrdinalIgnoreCase) == 0))
        {
            return true;
        }

        foreach (Module module in assembly.GetLoadedModules())
        {
            string moduleName = LicenseCatalog.TrimExtension(module.Name);

            if (moduleName.StartsWith("<") && moduleName.EndsWith(">"))
                moduleName = LicenseCatalog.TrimExtension(module.ScopeName);

            if (string.Compare(moduleName, context, StringComparison.OrdinalIgnoreCase) == 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// An empty prefix counts as found and leaves the context unchanged. Prefix "AB01" with context
    /// "ab01.Lib" gives "Lib" and true.
    /// </summary>
    private static bool TrimContextPrefix(ref string context, string prefix)
    {
        if (string.IsNullOrEmpty(prefix))
            return true;

        string fullName = string.Format("{0}.", prefix);

        if (context.StartsWith(fullName, StringComparison.OrdinalIgnoreCase))
        {
            context = context.Substring(fullName.Length);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes only a trailing ".exe" or ".dll", ignoring case, so "Lib.DLL" becomes "Lib" and
    /// "Lib.so" stays as it is.
    /// </summary>
    private static string TrimExtension(string name)
    {
        if (name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ||
            name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
        {
            name = name.Substring(0, name.Length - 4);
        }
        return name;
    }

    internal static void RegisterDesignHost(string name)
    {
        // Uses culture-sensitive ToLower, the same call IsDesignMode uses when looking names up.
        name = name.ToLower();
        designHosts.Add(name);
    }

    /// <summary>
    /// Three checks in order: the domain manager's type name, the SA3LicenseMode environment
    /// variable equal to "Design" ignoring case, and the entry assembly name found in designHosts.
    /// </summary>
    internal static bool IsDesignMode()
    {
        var domainManager = AppDomain.CurrentDomain.DomainManager;
        if (domainManager != null)
        {
            if (string.CompareOrdinal(domainManager.GetType().Name, "VsAppDomainManager") == 0)
                return true;
        }

        if (string.Compare(Environment.GetEnvironmentVariable("SA3LicenseMode"), "Design", StringComparison.OrdinalIgnoreCase) == 0)
            return true;

        var name = Assembly.GetEntryAssembly()?.GetName().Name;
        if (!string.IsNullOrEmpty(name) && designHosts.Contains(name.ToLower()))
            return true;

        return false;
    }

    /// <summary>
    /// Tries four paths in turn, shared then local data root and each with the desktop folder
    /// first. It launches the first path that exists through the shell and ignores start errors. It
    /// does nothing when no path exists.
    /// </summary>
    internal static void OpenLicenseFile()
    {
        var activatorPath = Path.Combine(LicenseStorage.SharedDataRoot, LicenseStorage.DesktopFolderName, LicenseStorage.ClientExecutableName);
        if (!File.Exists(activatorPath))
            activatorPath = Path.Combine(LicenseStorage.SharedDataRoot, LicenseStorage.ClientExecutableName);

        if (!File.Exists(activatorPath))
            activatorPath = Path.Combine(LicenseStorage.LocalDataRoot, LicenseStorage.DesktopFolderName, LicenseStorage.ClientExecutableName);

        if (!File.Exists(activatorPath))
            activatorPath = Path.Combine(LicenseStorage.LocalDataRoot, LicenseStorage.ClientExecutableName);

        if (File.Exists(activatorPath))
        {
            var processStartInfo = new System.Diagnostics.ProcessStartInfo() { FileName = activatorPath, UseShellExecute = true };

            try
            {
                System.Diagnostics.Process.Start(processStartInfo);
            }
            catch { }
        }
    }
}
