// Part of the management-server stand-in: the service class WCF hosts.
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Caltetix.UniversalConnectorService;

namespace ManagementServer
{
    /// <summary>
    /// Builds the class that implements the whole contract, as WCF needs: an operation that
    /// UniversalConnectorServer serves (a public method of the same name and signature) calls it,
    /// every other one throws UniversalConnectorServer.Unserved(name).
    /// </summary>
    public static class ServiceType
    {
        public static Type Build()
        {
            Type contract = typeof(IUniversalConnectorServer);
            Type served = typeof(UniversalConnectorServer);
            MethodInfo unserved = served.GetMethod("Unserved", BindingFlags.NonPublic | BindingFlags.Static);
            AssemblyName name = new AssemblyName("ManagementServer.Service");
            TypeBuilder type = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run)
                .DefineDynamicModule(name.Name)
                .DefineType("ManagementServer.Service", TypeAttributes.Public | TypeAttributes.Sealed, served, new[] { contract });
            foreach (MethodInfo operation in contract.GetMethods())
            {
                Type[] parameters = operation.GetParameters().Select(p => p.ParameterType).ToArray();
                MethodBuilder method = type.DefineMethod(contract.Name + "." + operation.Name,
                    MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                    operation.ReturnType, parameters);
                ILGenerator il = method.GetILGenerator();
                MethodInfo body = served.GetMethod(operation.Name, BindingFlags.Public | BindingFlags.Instance, null, parameters, null);
                // An operation with no public method of the same name, parameter types and return
                // type on UniversalConnectorServer throws the exception that Unserved builds from
                // its name, where the management server itself would carry the operation out.
                if (body != null && body.ReturnType == operation.ReturnType)
                {
                    il.Emit(OpCodes.Ldarg_0);
                    for (short index = 1; index <= parameters.Length; index++)
                    {
                        il.Emit(OpCodes.Ldarg, index);
                    }
                    il.Emit(OpCodes.Call, body);
                    il.Emit(OpCodes.Ret);
                }
                else
                {
                    il.Emit(OpCodes.Ldstr, operation.Name);
                    il.Emit(OpCodes.Call, unserved);
                    il.Emit(OpCodes.Throw);
                }
                type.DefineMethodOverride(method, operation);
            }
            return type.CreateType();
        }
    }
}
