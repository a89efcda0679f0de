/*
 * Loads and saves a whole text config file in one call each. Reading returns the trimmed contents,
 * or null when the file is absent. Writing replaces any existing file with the given content.
 */
using UnityEngine;
using System.IO;

public class ConfigUtil {
	/// <summary>
	/// 读取配置文件
	/// </summary>
	/// <returns>The config.</returns>
	/// <param name="configPath">Config path.</param>
    public static string ReadConfig(string configPath) {
        if (!File.Exists(configPath)) {
            Debug.LogError("Config is not find!");
            return null;
        }

        StreamReader r = File.OpenText(configPath);
        // Trimming strips the newline that WriteConfig's WriteLine appends, so written content
        // reads back the same unless it had its own leading or trailing whitespace.
        string conf = r.ReadToEnd().Trim();
        r.Close();

        return conf;
    }

	/// <summary>
	/// 写入配置文件
	/// </summary>
	/// <param name="configPath">Config path.</param>
	/// <param name="content">Content.</param>
    public static void WriteConfig(string configPath,string content) {
		Debug.Log (content);
		// A null or empty path or content returns early, leaving any existing file untouched.
		if (string.IsNullOrEmpty(configPath) || string.IsNullOrEmpty (content))
			return;

        if(File.Exists(configPath))
            File.Delete(configPath);
        
        StreamWriter sw = File.CreateText(configPath);

        sw.WriteLine(content);
        sw.Close();
    }

}
