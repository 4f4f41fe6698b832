using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using log4net;

namespace ProxySwitch {
	/// <summary>
	/// This class provides simple XML serializing of objects
	/// </summary>
	/// <typeparam name="T"> The object type to serialize </typeparam>
	public sealed class XmlSerializer<T> {
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Serialize the object to a string
		/// </summary>
		/// <param name="item"> The object to serialize </param>
		/// <returns> The serialized object </returns>
		public static String Serialize(T item) {
			Log.DebugFormat("Serializing item of {0}", typeof(T));
			// Inside this generic class, the unqualified name binds to the non-generic
			// System.Xml.Serialization serializer, because the type arguments differ in number.
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
			Log.Debug("XmlSerializer initialized");
			StringBuilder retString;
			using (StringWriter stringWriter = new StringWriter()) {
				xmlSerializer.Serialize(stringWriter, item);
				// The builder reference is kept so its text can still be read after the writer is
				// disposed.
				retString = stringWriter.GetStringBuilder();
			}
			Log.DebugFormat("item of {0} serialized", typeof(T));
			return retString.ToString();
		}

		/// <summary>
		/// Deserialize the object from a string
		/// </summary>
		/// <param name="itemString"> The object to deserialize </param>
		/// <returns> The deserialized object </returns>
		public static T Deserialize(String itemString) {
			Log.DebugFormat("Deserializing item of {0}", typeof(T));
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
			// A null string throws here. Malformed XML makes Deserialize throw
			// InvalidOperationException.
			using (StringReader stringReader = new StringReader(itemString)) {
				T retItem = (T) xmlSerializer.Deserialize(stringReader);
				Log.Debug("Item deserialized");
				return retItem;
			}
		}
	}
}
