// Writes a copy of xsp4.exe (args: source, target) whose references to Mono.Security.Protocol.Tls types point at
// XspTls.dll, under version 4.2.0.1 so that the copy, not the GAC's, is loaded in every application domain.
using System;
using Mono.Cecil;

class XspPatch
{
    static void Main(string[] args)
    {
        ModuleDefinition oModule = ModuleDefinition.ReadModule(args[0]);
        AssemblyNameReference oTls = new AssemblyNameReference("XspTls", new Version(0, 0, 0, 0));
        oModule.AssemblyReferences.Add(oTls);
        foreach (TypeReference oType in oModule.GetTypeReferences())
            if (oType.Namespace == "Mono.Security.Protocol.Tls")
                oType.Scope = oTls;
        oModule.Assembly.Name.Version = new Version(4, 2, 0, 1);
        oModule.Write(args[1]);
    }
}
