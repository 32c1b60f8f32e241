/*
 * Reads, writes and deletes UTF-8 text files under Application.persistentDataPath by file name.
 * Every method catches and logs I/O errors instead of throwing them, and reports failure as false
 * or an empty string.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 文件读写管理类
/// </summary>
public class FileManager
{
    public static bool WriteFile(string FileName, string Text)
    {
        try
        {
            // File.Create overwrites an existing file, so each write replaces the whole content.
            using (FileStream fs = File.Create(Application.persistentDataPath + "//" + FileName))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.Write(Text);
                    sw.Flush();
                }

            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return false;
        }

        return true;
    }
    public static string ReadFile(string FileName)
    {
        string Path = Application.persistentDataPath + "//" + FileName;

        // A missing file, an empty file and a failed read all return an empty string, so callers
        // cannot tell them apart.
        if (!File.Exists(Path))
        {
            return string.Empty;
        }

        string Text = string.Empty;

        try
        {
            using (FileStream fs = File.Open(Path, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                {
                    Text = sr.ReadToEnd();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return string.Empty;
        }

        return Text;
    }
    public static void DeleteFile(string FileName)
    {
        string Path = Application.persistentDataPath + "/" + FileName;

        // Deleting a file that does not exist does nothing; other errors are logged and not
        // rethrown.
        if (!File.Exists(Path))
        {
            return;
        }
        try
        {
            File.Delete(Path);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }
}
