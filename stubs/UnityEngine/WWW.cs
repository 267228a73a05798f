// Part of the stand-in for the Unity engine: WWW and WWWForm. A WWW fetches its URL when it is made
// (file:// read from disk, http(s) with HttpClient, which follows the HTTP_PROXY setting) and is
// complete at once, so `yield return www` goes straight on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		sealed class Field
		{
			public string name;
			public byte[] value;
			public string fileName;
			public string mimeType;
		}

		readonly List<Field> m_Fields = new List<Field>();
		readonly string m_Boundary = "----UnityWWWFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);

		public void AddField(string fieldName, string value)
		{
			AddField(fieldName, value, Encoding.UTF8);
		}

		public void AddField(string fieldName, string value, Encoding e)
		{
			m_Fields.Add(new Field { name = fieldName, value = e.GetBytes(value ?? "") });
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream");
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			AddBinaryData(fieldName, contents, fileName, "application/octet-stream");
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_Fields.Add(new Field { name = fieldName, value = contents ?? new byte[0], fileName = fileName ?? "file.dat", mimeType = mimeType ?? "application/octet-stream" });
		}

		bool Multipart {
			get {
				foreach (Field f in m_Fields)
					if (f.fileName != null)
						return true;
				return false;
			}
		}

		public Dictionary<string, string> headers {
			get {
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		// url-encoded fields, or a multipart body when a file was added.
		public byte[] data {
			get {
				MemoryStream ms = new MemoryStream();
				if (!Multipart) {
					for (int i = 0; i < m_Fields.Count; i++) {
						string part = (i > 0 ? "&" : "") + Uri.EscapeDataString(m_Fields[i].name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(m_Fields[i].value));
						byte[] b = Encoding.ASCII.GetBytes(part);
						ms.Write(b, 0, b.Length);
					}
					return ms.ToArray();
				}
				foreach (Field f in m_Fields) {
					StringBuilder head = new StringBuilder();
					head.Append("--").Append(m_Boundary).Append("\r\n");
					head.Append("Content-Disposition: form-data; name=\"").Append(f.name).Append('"');
					if (f.fileName != null)
						head.Append("; filename=\"").Append(f.fileName).Append("\"\r\nContent-Type: ").Append(f.mimeType);
					head.Append("\r\n\r\n");
					byte[] hb = Encoding.UTF8.GetBytes(head.ToString());
					ms.Write(hb, 0, hb.Length);
					ms.Write(f.value, 0, f.value.Length);
					ms.Write(new byte[] { 13, 10 }, 0, 2);
				}
				byte[] tail = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
				ms.Write(tail, 0, tail.Length);
				return ms.ToArray();
			}
		}
	}

	public sealed class WWW : IDisposable
	{
		static HttpClient s_Client;

		readonly string m_Url;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Texture2D m_Texture;

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDictionary(headers))
		{
		}

		/// <summary>
		/// Unlike Unity, which starts the download in the background and returns at once, this
		/// constructor blocks until the whole response is read, and any exception thrown meanwhile
		/// becomes the error text.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			try {
				Fetch(postData, headers);
			} catch (Exception e) {
				m_Error = e.Message;
			}
		}

		static Dictionary<string, string> ToDictionary(Hashtable h)
		{
			if (h == null)
				return null;
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (DictionaryEntry e in h)
				d[e.Key.ToString()] = e.Value == null ? "" : e.Value.ToString();
			return d;
		}

		void Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			Uri uri;
			if (!Uri.TryCreate(m_Url, UriKind.Absolute, out uri)) {
				m_Error = "Malformed URL: " + m_Url;
				return;
			}
			if (uri.IsFile) {
				string path = uri.LocalPath;
				if (File.Exists(path))
					m_Bytes = File.ReadAllBytes(path);
				else
					m_Error = "Couldn't open file " + path;
				return;
			}
			if (s_Client == null)
				s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
			HttpRequestMessage message = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
			if (postData != null) {
				message.Content = new ByteArrayContent(postData);
				message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null) {
				foreach (KeyValuePair<string, string> h in headers) {
					if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && message.Content != null) {
						message.Content.Headers.Remove("Content-Type");
						message.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
					} else {
						message.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			using (HttpResponseMessage answer = s_Client.SendAsync(message).GetAwaiter().GetResult()) {
				m_Bytes = answer.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!answer.IsSuccessStatusCode)
					m_Error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
		}

		public string url {
			get { return m_Url; }
		}

		public bool isDone {
			get { return true; }
		}

		/// <summary>
		/// Fixed at 1 here; in Unity progress rises from 0 while the download runs.
		/// </summary>
		public float progress {
			get { return 1f; }
		}

		public string error {
			get { return m_Error; }
		}

		public byte[] bytes {
			get { return m_Bytes; }
		}

		public int size {
			get { return m_Bytes.Length; }
		}

		public string text {
			get { return Encoding.UTF8.GetString(m_Bytes); }
		}

		public Texture2D texture {
			get {
				if (m_Texture == null) {
					m_Texture = new Texture2D(2, 2);
					if (!m_Texture.LoadImage(m_Bytes))
						m_Texture.Resize(8, 8);
				}
				return m_Texture;
			}
		}

		/// <summary>
		/// Empty here; Unity's Dispose aborts a download still running and frees it, but here
		/// nothing is left running once the constructor returns.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
