using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal class AssemblyLoader
{
    private readonly Assembly _assembly;
    private readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

    public AssemblyLoader(string assemblyName)
        : this(assemblyName, null)
    {
    }

    public AssemblyLoader(string assemblyName, Assembly referenceAssembly)
    {
        _assembly = Load(assemblyName, referenceAssembly);
    }

    public Dictionary<string, Type> Types
    {
        get { return _types; }
    }

    public bool TryLoadType(string typeName)
    {
        if (_types.ContainsKey(typeName))
        {
            return true;
        }
        Type type = _assembly?.GetType(typeName, false);
        if (type == null)
        {
            return false;
        }
        _types[typeName] = type;
        return true;
    }

    public object CreateInstanceByName(string typeName, object[] args)
    {
        return TryLoadType(typeName) ? Activator.CreateInstance(_types[typeName], args) : null;
    }

    private static Assembly Load(string assemblyName, Assembly referenceAssembly)
    {
        foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
        {
            if (loaded.GetName().Name.StartsWith(assemblyName, StringComparison.OrdinalIgnoreCase))
            {
                return loaded;
            }
        }
        List<string> names = new List<string> { assemblyName };
        if (referenceAssembly != null)
        {
            names.Insert(0, assemblyName + "." + C1.Win.Util.AssemblyHelper.GetTargetDotNetVersion(referenceAssembly));
        }
        foreach (string name in names)
        {
            try
            {
                return Assembly.Load(name);
            }
            catch (Exception e) when (e is FileNotFoundException || e is FileLoadException || e is BadImageFormatException)
            {
            }
        }
        return null;
    }
}
