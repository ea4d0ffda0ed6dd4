/*
 * Tests the generated WCF client for IUniversalConnectorServer without contacting any server. One
 * test builds the client and inspects its endpoint contract. The other creates a default instance
 * of every concrete type the operations take or return, writes it with DataContractSerializer and
 * reads it back.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;
using Caltetix.UniversalConnectorService;
using Xunit;

namespace ZenvoNor.UniversalConnector.Tests
{
    /// <summary>
    /// The management-server client's contract: WCF can describe it for the client, and every
    /// value its operations send or return crosses the wire.
    /// </summary>
    public class ContractTests
    {
        [Fact]
        public void ClientEndpointDescribesEveryOperation()
        {
            // Port 1 is never dialed: constructing the client builds its description but opens no
            // channel.
            var client = new UniversalConnectorServerClient(new NetTcpBinding(), new EndpointAddress("net.tcp://127.0.0.1:1/UniversalConnector"));

            ContractDescription contract = client.Endpoint.Contract;

            // Equal counts mean every method of the interface became an operation.
            Assert.Equal(typeof(IUniversalConnectorServer).GetMethods().Length, contract.Operations.Count);
            Assert.NotNull(contract.Operations.Find("LogOn"));
        }

        [Fact]
        public void EveryDataTypeOfTheContractRoundTrips()
        {
            // The types are gathered from parameters and returns, with arrays reduced to their
            // element type. Strings, interfaces, abstract and generic types are left out, and
            // Distinct checks each remaining type once.
            var types = typeof(IUniversalConnectorServer).GetMethods()
                .SelectMany(m => m.GetParameters().Select(p => p.ParameterType).Concat(new[] { m.ReturnType }))
                .Where(t => t != typeof(void))
                .Select(t => t.IsArray ? t.GetElementType() : t)
                .Where(t => t != typeof(string) && !t.IsInterface && !t.IsAbstract && !t.IsGenericType)
                .Distinct();

            foreach (Type type in types)
            {
                // A type without a parameterless constructor is created without running any
                // constructor, so all its fields hold default values.
                object value = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : FormatterServices.GetUninitializedObject(type);
                var serializer = new DataContractSerializer(type);
                var stream = new MemoryStream();

                serializer.WriteObject(stream, value);
                stream.Position = 0;

                // ReadObject must give back exactly the written type. A type the serializer cannot
                // handle throws and fails the test.
                Assert.IsType(type, serializer.ReadObject(stream));
            }
        }
    }
}
