// Part of the stand-in for the Unity engine: a small PNG reader for Texture2D
// (8-bit grey, RGB, palette, grey+alpha and RGBA, not interlaced), and the size of a JPEG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	internal static class Png
	{
		static readonly byte[] Signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

		static bool HasSignature(byte[] data)
		{
			if (data == null || data.Length < 33)
				return false;
			for (int i = 0; i < 8; i++)
				if (data[i] != Signature[i])
					return false;
			return true;
		}

		static int ReadInt(byte[] d, int at)
		{
			return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];
		}

		internal static bool TryReadSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (!HasSignature(data))
				return false;
			width = ReadInt(data, 16);
			height = ReadInt(data, 20);
			return width > 0 && height > 0;
		}

		internal static bool TryReadJpegSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
				return false;
			int i = 2;
			while (i + 9 < d.Length) {
				if (d[i] != 0xFF) {
					i++;
					continue;
				}
				byte marker = d[i + 1];
				if (marker == 0xFF) {
					i++;
					continue;
				}
				int len = (d[i + 2] << 8) | d[i + 3];
				bool sof = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
				if (sof) {
					height = (d[i + 5] << 8) | d[i + 6];
					width = (d[i + 7] << 8) | d[i + 8];
					return width > 0 && height > 0;
				}
				i += 2 + len;
			}
			return false;
		}

		internal static bool TryDecode(byte[] data, out int width, out int height, out Color32[] pixels)
		{
			width = height = 0;
			pixels = null;
			if (!HasSignature(data))
				return false;
			try {
				return Decode(data, out width, out height, out pixels);
			} catch (Exception) {
				return false;
			}
		}

		static bool Decode(byte[] data, out int width, out int height, out Color32[] pixels)
		{
			width = height = 0;
			pixels = null;
			int bitDepth = 0, colorType = 0, interlace = 0;
			byte[] palette = null;
			byte[] paletteAlpha = null;
			MemoryStream idat = new MemoryStream();
			int at = 8;
			while (at + 8 <= data.Length) {
				int len = ReadInt(data, at);
				string type = System.Text.Encoding.ASCII.GetString(data, at + 4, 4);
				int body = at + 8;
				if (type == "IHDR") {
					width = ReadInt(data, body);
					height = ReadInt(data, body + 4);
					bitDepth = data[body + 8];
					colorType = data[body + 9];
					interlace = data[body + 12];
				} else if (type == "PLTE") {
					palette = new byte[len];
					Array.Copy(data, body, palette, 0, len);
				} else if (type == "tRNS") {
					paletteAlpha = new byte[len];
					Array.Copy(data, body, paletteAlpha, 0, len);
				} else if (type == "IDAT") {
					idat.Write(data, body, len);
				} else if (type == "IEND") {
					break;
				}
				at = body + len + 4;
			}
			// Only 8-bit, non-interlaced images decode here; Unity's LoadImage also reads 16-bit
			// and interlaced PNGs.
			if (bitDepth != 8 || interlace != 0 || width <= 0 || height <= 0)
				return false;
			int channels;
			switch (colorType) {
			case 0: channels = 1; break;
			case 2: channels = 3; break;
			case 3: channels = 1; break;
			case 4: channels = 2; break;
			case 6: channels = 4; break;
			default: return false;
			}
			if (colorType == 3 && palette == null)
				return false;
			int stride = width * channels;
			byte[] raw = new byte[(stride + 1) * height];
			idat.Position = 0;
			using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress)) {
				int read = 0;
				while (read < raw.Length) {
					int n = z.Read(raw, read, raw.Length - read);
					if (n <= 0)
						return false;
					read += n;
				}
			}
			byte[] prev = new byte[stride];
			byte[] cur = new byte[stride];
			pixels = new Color32[width * height];
			for (int y = 0; y < height; y++) {
				int rowAt = y * (stride + 1);
				byte filter = raw[rowAt];
				for (int i = 0; i < stride; i++) {
					int x = raw[rowAt + 1 + i];
					int a = i >= channels ? cur[i - channels] : 0;
					int b = prev[i];
					int c = i >= channels ? prev[i - channels] : 0;
					switch (filter) {
					case 1: x += a; break;
					case 2: x += b; break;
					case 3: x += (a + b) / 2; break;
					case 4: x += Paeth(a, b, c); break;
					}
					cur[i] = (byte)x;
				}
				// PNG rows run top down; Unity's pixel rows run bottom up.
				int dest = (height - 1 - y) * width;
				for (int px = 0; px < width; px++) {
					int s = px * channels;
					Color32 col;
					switch (colorType) {
					case 0: col = new Color32(cur[s], cur[s], cur[s], 255); break;
					case 2: col = new Color32(cur[s], cur[s + 1], cur[s + 2], 255); break;
					case 3: {
						int p = cur[s];
						byte alpha = paletteAlpha != null && p < paletteAlpha.Length ? paletteAlpha[p] : (byte)255;
						col = new Color32(palette[p * 3], palette[p * 3 + 1], palette[p * 3 + 2], alpha);
						break;
					}
					case 4: col = new Color32(cur[s], cur[s], cur[s], cur[s + 1]); break;
					default: col = new Color32(cur[s], cur[s + 1], cur[s + 2], cur[s + 3]); break;
					}
					pixels[dest + px] = col;
				}
				byte[] swap = prev;
				prev = cur;
				cur = swap;
			}
			return true;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c;
			int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			if (pa <= pb && pa <= pc)
				return a;
			return pb <= pc ? b : c;
		}
	}
}
