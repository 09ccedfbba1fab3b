/*
 * Turns objects into XML through XmlSerializer and reads the output back into an XmlDocument. One
 * helper returns the root element of that document, and the other returns only the text content of
 * a serialized XmlElement.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace nfec
{
    partial class XmlSerializationHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmlNode SerializeToXmlNode(Object e)
            {
            if (e == null) throw new ArgumentNullException("e");
            XmlNode xmldata = null;
            XmlSerializer xs = new XmlSerializer(e.GetType());
            using (MemoryStream memoryStream = new MemoryStream())
              {
                // An object whose type the serializer cannot write yields null instead of an
                // exception. The XmlSerializer constructor above sits outside this try, so
                // its failures still propagate.
                try { xs.Serialize(memoryStream, e); }
                catch (System.InvalidOperationException) { return null; }
                // Serialize leaves the stream positioned at its end, so rewinding is needed for
                // Load to read the written XML.
                memoryStream.Position = 0;
                XmlDocument doc = new XmlDocument();
                doc.Load(memoryStream);
                // The returned root element still belongs to this XmlDocument and carries the
                // serializer's declared namespaces.
                xmldata = doc.DocumentElement;
              }
            return xmldata;
          }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string  GetSerializedInnerText(XmlElement e)
        {
            XmlSerializer ser = new XmlSerializer(e.GetType());
            StringBuilder builder = new StringBuilder();
            StringWriter writer = new StringWriter(builder);
            ser.Serialize(writer, e);

            XmlDocument d = new XmlDocument();
            // Round-tripping through a string lets the parsed document strip all markup.
            d.LoadXml(builder.ToString());
            // InnerText joins every descendant text node in order, so serializing <a>x<b>y</b></a>
            // yields "xy".
            return d.InnerText;

        }
    }
}
