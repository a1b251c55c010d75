/*
 * Data contracts describe the update manifest: a program name, a base64 icon, a list of source and
 * destination file pairs, the program to open, and an optional reference program. A generic helper
 * converts between these objects and UTF-8 JSON using DataContractJsonSerializer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace JSON {
    [DataContract]
    public class Actualitzador
    {
        [DataMember]
        public string Programa { get; set; }
        [DataMember]
        public string Icona { get; set; }
        [DataMember]
        public List<Arxius> Arxius { get; set; }

        [DataMember]
        public string Obrir { get; set; }

        /// <summary>
        /// When this key is absent the property stays null, which makes the form skip its version
        /// check.
        /// </summary>
        [DataMember(IsRequired=false)]
        public string ProgramaOrigen { get; set; }
    }

    [DataContract]
    public class Arxius
    {
        [DataMember]
        public string Origen { get; set; }
        [DataMember]
        public string Desti { get; set; }
    }
    
    public static class JSONSerializer<TType> where TType : class
        {
        /// <summary>
        /// Serializes an object to JSON
        /// </summary>
        public static string Serialize(TType instance)
        {
            var serializer = new DataContractJsonSerializer(typeof(TType));

            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, instance);
                // The serializer writes UTF-8 bytes, so they are decoded the same way into a
                // string.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// DeSerializes an object from JSON
        /// </summary>
        public static TType DeSerialize(string json)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                var serializer = new DataContractJsonSerializer(typeof(TType));
                // The "as" cast yields null rather than throwing if the result is not a TType.
                return serializer.ReadObject(stream) as TType;
            }
        }
    }
}
