/*
 * Writes license diagnostic log files, one new file per call, into a folder that LicenseStorage
 * supplies. IsLoggingEnabled has to run first because it fills LogDirectory; both writers return
 * without writing while it is null or empty. A run-time log lists product, feature and each entry
 * in the license file. A design log adds assembly names, the loaded entries, an encoded stack
 * trace, and for every loaded assembly its modules and license-related resources as Base64.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

static class LicenseDiagnostics
{
    /// <summary>
    /// Null means not yet resolved, and the folder is asked for again until a non-null answer
    /// arrives. An empty string means logging is off.
    /// </summary>
    internal static string LogDirectory;

    internal static bool IsLoggingEnabled()
    {
        if (LogDirectory == null)
            LogDirectory = LicenseStorage.GetActiveLogsFolder();
        return !string.IsNullOrEmpty(LicenseDiagnostics.LogDirectory);
    }

    internal static void WriteRuntimeLog(string feature, ProductDescriptor product, LicenseFile file)
    {
        if (string.IsNullOrEmpty(LicenseDiagnostics.LogDirectory))
            return;

        // The file name is local time from two-digit year down to ten-thousandths of a second.
        // CreateText overwrites a file of the same name.
        using (var output = File.CreateText(Path.Combine(LicenseDiagnostics.LogDirectory, string.Format("{0:yyMMddHHmmssffff}.log", DateTime.Now))))
        {
            output.WriteLine(string.Format("Machine: {0}", Environment.MachineName));
            output.WriteLine(string.Format("Product: {0}, {1}, {2}",
                product.PublicKey, product.ProductGuid, product.ProductVersion));
            output.WriteLine(string.Format("Feature: {0}", feature));

            if (file != null)
            {
                output.WriteLine("Data:");
                output.WriteLine(file.Usage.p_a);

                // Each entry becomes one line, with its product name Base64Url-encoded and an
                // empty string used for a null name.
                foreach (var lic in file.Entries)
                {
                    output.WriteLine(string.Format("{0}, State={1}, Trial={2}, Expired={3}, Native={4}",
                        lic.NormalizedKey, lic.Status, lic.IsValid, lic.ExpiryDate, LicenseCrypto.Base64UrlEncodeText(lic.ProductName ?? string.Empty)));
                }
            }
        }
    }

    internal static void WriteDesignLog(string product, string edition, List<LicenseEntry> licenses)
    {
        if (string.IsNullOrEmpty(LicenseDiagnostics.LogDirectory))
            return;

        using (var output = File.CreateText(Path.Combine(LicenseDiagnostics.LogDirectory, string.Format("{0:yyMMddHHmmssffff}.log", DateTime.Now))))
        {
            output.WriteLine(string.Format("Product: {0}, {1}", product, edition));
            output.WriteLine(string.Format("Entry Assembly: {0}", LicenseDiagnostics.FormatAssemblyName(Assembly.GetEntryAssembly())));
            output.WriteLine(string.Format("Calling Assembly: {0}", LicenseDiagnostics.FormatAssemblyName(Assembly.GetCallingAssembly())));
            output.WriteLine(string.Format("Executing Assembly: {0}", LicenseDiagnostics.FormatAssemblyName(Assembly.GetExecutingAssembly())));
            output.WriteLine(new String('-', 80));
            output.WriteLine(string.Format("Loaded Licenses"));

            foreach (var lic in licenses)
            {
                output.WriteLine(string.Format("{0}, State={1}, Trial={2}, Expired={3}, Native={4}",
                        lic.NormalizedKey, lic.Status, lic.IsValid, lic.ExpiryDate, LicenseCrypto.Base64UrlEncodeText(lic.ProductName ?? string.Empty)));
            }

            output.WriteLine(new String('-', 80));
            LicenseDiagnostics.WriteStackTrace(output);
            output.WriteLine(new String('-', 80));


            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                LicenseDiagnostics.WriteAssemblyInfo(output, assembly);
            }
        }
    }

    private static void WriteStackTrace(StreamWriter output)
    {
        try
        {
            // Skips the first seven frames of the current stack. Each frame is Base32-encoded, and
            // frames whose method is unknown print "at ?".
            StackTrace stackTrace = new StackTrace(7);

            foreach (var sf in stackTrace.GetFrames())
            {
                var method = sf.GetMethod();
                if (method != null)
                {
                    output.WriteLine(Base32Encoder.EncodeText(string.Format("  at {0}.{1}", method.DeclaringType?.FullName, method.Name)));
                }
                else
                {
                    output.WriteLine(Base32Encoder.EncodeText("  at ?"));
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure while walking the stack is written in plain text, so the log file is
            // still completed.
            output.WriteLine("- Exception:" + ex.GetType()?.ToString());
            output.WriteLine(ex.Message);
            output.WriteLine(ex.StackTrace);
        }
    }

    private static void WriteAssemblyInfo(StreamWriter output, Assembly assembly)
    {
        try
        {
            // Errors in one assembly are written into the log and the loop in WriteDesignLog moves
            // on to the next assembly.
            output.WriteLine("- " + assembly.GetName()?.ToString());
            if (assembly.IsDynamic)
            {
                output.WriteLine("  - [Dynamic]");
                return;
            }

            output.WriteLine("  - Modules");
            foreach (var module in assembly.Modules)
            {
                output.WriteLine(string.Format("    - {0}({1})", module.Name, module.ScopeName));
            }

            output.WriteLine("  - Resources");
            foreach (var resName in assembly.GetManifestResourceNames())
            {
                // Only ".sa3licx", ".gclicx" and ".licenses" resources are dumped, each in full as
                // Base64.
                if (resName.EndsWith(".sa3licx", StringComparison.OrdinalIgnoreCase) ||
                    resName.EndsWith(".gclicx", StringComparison.OrdinalIgnoreCase) ||
                    resName.EndsWith(".licenses", StringComparison.OrdinalIgnoreCase))
                {
                    output.WriteLine(string.Format("    - {0}= {1}", resName, LicenseDiagnostics.ReadResourceAsBase64(assembly, resName)));
                }
            }
        }
        catch (Exception ex)
        {
            output.WriteLine("- Exception:" + ex.GetType()?.ToString());
            output.WriteLine(ex.Message);
            output.WriteLine(ex.StackTrace);
        }
    }

    private static string FormatAssemblyName(Assembly assembly)
    {
        if (assembly == null)
            return "[null]";
        try
        {
            return assembly.GetName().ToString();
        }
        catch
        {
            return "[exception]";
        }
    }

    private static string ReadResourceAsBase64(Assembly assembly, string name)
    {
        // Get resource stream.
        Stream stream = assembly.GetManifestResourceStream(name);

        // Check if stream available.
        if (stream == null)
            return "[null]";

        // The whole resource is read into memory in one call, sized by the stream length cast to
        // int.
        using (System.IO.BinaryReader reader = new BinaryReader(stream))
        {
            return Convert.ToBase64String(reader.ReadBytes((int)stream.Length));
        }
    }
}
