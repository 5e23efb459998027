// Stands in for Unity's web and data loading: WWW, WWWForm, JsonUtility and Resources, doing real HTTP, JSON and file reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.Video;

namespace UnityEngine {
	public class WWWForm {
		readonly List<string> fields = new List<string>();

		public void AddField(string fieldName, string value) {
			fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
	}

	public class WWW : CustomYieldInstruction {
		static readonly HttpClient client = new HttpClient();
		readonly Task<(string, string)> request;

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			request = Send(url, postData, headers);
		}

		static async Task<(string, string)> Send(string url, byte[] postData, Dictionary<string, string> headers) {
			HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
			message.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
			foreach (KeyValuePair<string, string> header in headers) {
				message.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}
			try {
				HttpResponseMessage response = await client.SendAsync(message);
				string body = await response.Content.ReadAsStringAsync();
				return (body, response.IsSuccessStatusCode ? string.Empty : (int)response.StatusCode + " " + response.ReasonPhrase);
			} catch (HttpRequestException e) {
				return (string.Empty, e.Message);
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string text { get { return request.Result.Item1; } }
		public string error { get { return request.Result.Item2; } }
	}

	public static class JsonUtility {
		internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json) {
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}

	public static class Resources {
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		public static Object Load(string path, Type type) {
			if (!loaded.TryGetValue((path, type), out Object asset)) {
				asset = loaded[(path, type)] = Read(path, type);
			}
			return asset;
		}

		static Object Read(string path, Type type) {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] extensions = typeof(ScriptableObject).IsAssignableFrom(type) ? new[] { ".json" } : type == typeof(VideoClip) ? new[] { ".mp4" } : new[] { ".png", ".jpg" };
			string file = extensions.Select(e => Path.Combine(folder, path + e)).FirstOrDefault(File.Exists);
			if (file == null) {
				return null;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				Object asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, JsonUtility.options);
				asset.name = path;
				PlayerLoop.Send(asset, "Awake");
				return asset;
			}
			if (type == typeof(VideoClip)) {
				byte[] bytes = File.ReadAllBytes(file);
				int box = IndexOf(bytes, Encoding.ASCII.GetBytes("tkhd"));
				int size = (bytes[box - 4] << 24) | (bytes[box - 3] << 16) | (bytes[box - 2] << 8) | bytes[box - 1];
				int end = box - 4 + size;
				return new VideoClip { name = path, width = ReadFixed(bytes, end - 8), height = ReadFixed(bytes, end - 4) };
			}
			return type == typeof(Sprite) ? new Sprite { name = path } : null;
		}

		static uint ReadFixed(byte[] bytes, int at) {
			return (uint)((bytes[at] << 8) | bytes[at + 1]);
		}

		static int IndexOf(byte[] bytes, byte[] pattern) {
			for (int i = 4; i <= bytes.Length - pattern.Length; i++) {
				if (bytes.Skip(i).Take(pattern.Length).SequenceEqual(pattern)) {
					return i;
				}
			}
			throw new InvalidDataException("no tkhd box");
		}
	}
}
