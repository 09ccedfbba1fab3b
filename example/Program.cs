using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

// The host program's part, as a COM client does it: create the class by ProgId, call a method by
// name with the arguments converted to its parameter types, print what it answers.
// Usage: example <ProgId> <Method> [args...]
internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: example <ProgId> <Method> [args...]");
            return 2;
        }
        Type tipo = typeof(nfec.util).Assembly.GetExportedTypes().FirstOrDefault(t =>
            (t.GetCustomAttribute<ProgIdAttribute>()?.Value ?? t.FullName) == args[0]);
        if (tipo == null)
        {
            Console.Error.WriteLine("ProgId not found: " + args[0]);
            return 2;
        }
        string[] valores = args.Skip(2).ToArray();
        MethodInfo metodo = tipo.GetMethods().FirstOrDefault(m => m.Name == args[1] && m.GetParameters().Length == valores.Length);
        if (metodo == null)
        {
            Console.Error.WriteLine("method not found: " + args[1] + " with " + valores.Length + " arguments");
            return 2;
        }
        try
        {
            object objeto = metodo.IsStatic ? null : Activator.CreateInstance(tipo);
            object[] parametros = metodo.GetParameters().Select((p, i) => Convert.ChangeType(valores[i], p.ParameterType)).ToArray();
            Console.WriteLine(metodo.Invoke(objeto, parametros));
            return 0;
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine(e.InnerException.Message);
            return 1;
        }
    }
}
