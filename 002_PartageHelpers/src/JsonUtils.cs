/*
 * Wraps System.Text.Json with shared options that match property names case-insensitively in both
 * directions.
 */
using System;
using System.Text.Json;

namespace Partage.Helpers
{
	public static class JsonUtils
	{
		private static JsonSerializerOptions options = new JsonSerializerOptions
		{
			PropertyNameCaseInsensitive = true
		};

		public static T? Deserialize<T>(string value)
		{
			try
			{
				return JsonSerializer.Deserialize<T>(value, options);
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.ToString());
				// Parse failures are logged to the console and yield default(T) instead of
				// throwing.
				return default(T);
			}
		}

		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, options);
		}
	}
}
