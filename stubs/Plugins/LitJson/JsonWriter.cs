// Stands in for LitJson's JsonWriter: writes compact JSON text into a StringBuilder as it is called.
// Doubles are written so that they read back as doubles ("1.0", not "1"), as LitJson writes them;
// strings are escaped by System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace LitJson
{
	public class JsonWriter
	{
		private StringBuilder mWriter;
		private Stack<bool> mHasItem = new Stack<bool>();   // per open array/object: an item was written
		private bool mAfterName = false;

		public JsonWriter(StringBuilder sb)
		{
			mWriter = sb;
		}

		private void BeginValue()
		{
			if (mAfterName)
			{
				mAfterName = false;
				return;
			}
			if (mHasItem.Count > 0)
			{
				if (mHasItem.Pop()) mWriter.Append(',');
				mHasItem.Push(true);
			}
		}

		private void Value(string text)
		{
			BeginValue();
			mWriter.Append(text);
		}

		private static string Quote(string str)
		{
			return "\"" + JsonEncodedText.Encode(str).ToString() + "\"";
		}

		public void WriteArrayStart()
		{
			Value("[");
			mHasItem.Push(false);
		}

		public void WriteArrayEnd()
		{
			mHasItem.Pop();
			mWriter.Append(']');
		}

		public void WriteObjectStart()
		{
			Value("{");
			mHasItem.Push(false);
		}

		public void WriteObjectEnd()
		{
			mHasItem.Pop();
			mWriter.Append('}');
		}

		public void WritePropertyName(string property_name)
		{
			Value(Quote(property_name) + ":");
			mAfterName = true;
		}

		public void Write(string str)
		{
			Value(str == null ? "null" : Quote(str));
		}

		public void Write(bool boolean)
		{
			Value(boolean ? "true" : "false");
		}

		public void Write(int number)
		{
			Value(number.ToString(CultureInfo.InvariantCulture));
		}

		public void Write(double number)
		{
			string str = number.ToString("R", CultureInfo.InvariantCulture);
			if (str.IndexOf('.') < 0 && str.IndexOf('E') < 0) str += ".0";
			Value(str);
		}
	}
}
