/*
 * Reads options.xml from the executable's folder, looks up the agent ID and the current Windows
 * user's entry, then prints the device ID and the first two command-line arguments, reporting any
 * failure on standard error.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace PAlogin {
    class Program {
        static void Main(string[] args) {
            try {
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\options.xml");

                String _myID = Environment.UserName.ToLower();

                String DeviceID = doc.SelectSingleNode("OPTIONS/PersonalAnalytics/AgentID").InnerText;
                // The lowercased login name goes through XPathLiteral, so a name containing a
                // quote, such as o'brien, still forms a valid ID predicate.
                String Username = doc.SelectSingleNode("OPTIONS/PersonalAnalytics/User[@ID=" + XPathLiteral(_myID) + "]/Username").InnerText;
                String Password = doc.SelectSingleNode("OPTIONS/PersonalAnalytics/User[@ID=" + XPathLiteral(_myID) + "]/Password").InnerText;

                Console.WriteLine("#DeviceID: " + DeviceID);
                Console.WriteLine(args[0]);
                Console.WriteLine(args[1]);
            }
            catch (Exception e) {
                string msg = e.ToString();
                // Keeps only the first line of the exception text, which holds its type and
                // message.
                msg = msg.Substring(0, msg.IndexOf('\n'));
                Console.Error.WriteLine("Failed to read data file: " + msg);
            }
        }

        static string XPathLiteral(string value) {
            if (!value.Contains("'")) return "'" + value + "'";
            // XPath string literals cannot escape quotes, so each quote splits the value into
            // concat pieces: o'brien becomes concat('o', "'", 'brien').
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }
    }
}
