/*
 * Round-trips a fully filled model through the serializer and checks each text field and the order
 * of the Arxius entries. It then reads hand-written JSON that has no ProgramaOrigen and checks
 * that the field comes back null.
 */
using System.Collections.Generic;
using JSON;
using Xunit;

namespace Actualitzador.Tests
{
    public class JSONSerializerTests
    {
        [Fact]
        public void SerialitzaILlegeixElModel()
        {
            var model = new JSON.Actualitzador
            {
                Programa = "Prova",
                Icona = "aWNvbmE=",
                Arxius = new List<Arxius>
                {
                    new Arxius { Origen = "origen/a.txt", Desti = "desti/a.txt" },
                    new Arxius { Origen = "origen/b.txt", Desti = "desti/b.txt" }
                },
                Obrir = "prova.exe",
                ProgramaOrigen = "origen/prova.exe"
            };

            // Serializing then deserializing tests that both directions agree, not the exact JSON
            // text.
            var llegit = JSONSerializer<JSON.Actualitzador>.DeSerialize(JSONSerializer<JSON.Actualitzador>.Serialize(model));

            Assert.Equal(("Prova", "aWNvbmE=", "prova.exe", "origen/prova.exe"), (llegit.Programa, llegit.Icona, llegit.Obrir, llegit.ProgramaOrigen));
            // Each entry is flattened to source>destination, so order and contents are compared in
            // one assertion.
            Assert.Equal(new[] { "origen/a.txt>desti/a.txt", "origen/b.txt>desti/b.txt" }, llegit.Arxius.ConvertAll(a => a.Origen + ">" + a.Desti));

            // The ProgramaOrigen key is absent here, unlike the Serialize output above.
            var senseOrigen = JSONSerializer<JSON.Actualitzador>.DeSerialize("{\"Programa\":\"Prova\",\"Icona\":\"\",\"Arxius\":[],\"Obrir\":\"prova.exe\"}");
            Assert.Equal("prova.exe", senseOrigen.Obrir);
            Assert.Null(senseOrigen.ProgramaOrigen);
        }
    }
}
