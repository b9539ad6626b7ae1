/*
 * Static helpers that read, write and delete UTF-8 text files, either under
 * Application.persistentDataPath or under a folder the caller gives. Errors are caught and logged:
 * writes return false, reads return an empty string, and single-file deletes only log.
 */
using System.Text;
using System.IO;
using UnityEngine;

namespace RENRINEX
{
    public class FileManager
    {

        // 写本地文件
        public static bool WriteFile(string FileName, string Text)
        {
            // File.Create creates the file or truncates an existing one, so each call replaces the
            // whole contents instead of appending; the folder must already exist. StreamWriter
            // with Encoding.UTF8 writes a byte-order mark first.
            try
            {
                using (FileStream fileStream = File.Create(Application.persistentDataPath + "//" + FileName))
                {
                    using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
                    {
                        streamWriter.Write(Text);
                        streamWriter.Flush();
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
                return false;
            }

            return true;
        }

        // 写本地文件
        public static bool WriteFileByPath(string path,string FileName, string Text)
        {
            // Same as WriteFile, but under the given folder, joined to FileName with a single
            // slash.
            try
            {
                using (FileStream fileStream = File.Create(path + "/" + FileName))
                {
                    using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
                    {
                        streamWriter.Write(Text);
                        streamWriter.Flush();
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
                return false;
            }

            return true;
        }


        // 读本地文件
        public static string ReadFile(string FileName)
        {
            // A missing file and a failed read both return string.Empty, so callers cannot tell an
            // empty file from an absent or unreadable one. StreamReader consumes the UTF-8
            // byte-order mark that WriteFile emits.
            string path = Application.persistentDataPath + "//" + FileName;

            if (!File.Exists(path))
            {
                return string.Empty;
            }

            string text = string.Empty;

            try
            {
                using (FileStream fileStream = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader streamReader = new StreamReader(fileStream, Encoding.UTF8))
                    {
                        text = streamReader.ReadToEnd();
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
                return string.Empty;
            }

            return text;
        }

        // 读本地文件
        public static string ReadFileByPath(string path, string FileName)
        {
            // Reads from the given folder and returns empty strings in the same cases as ReadFile.
            string path1 = path + "/" + FileName;

            if (!File.Exists(path1))
            {
                return string.Empty;
            }

            string text = string.Empty;

            try
            {
                using (FileStream fileStream = File.Open(path1, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader streamReader = new StreamReader(fileStream, Encoding.UTF8))
                    {
                        text = streamReader.ReadToEnd();
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
                return string.Empty;
            }

            return text;
        }


        // 删除本地文件
        public static void DeleteFile(string FileName)
        {
            // Does nothing when the file is absent; other delete failures are logged, not thrown.
            string path = Application.persistentDataPath + "/" + FileName;
            if (!File.Exists(path))
            {
                return;
            }

            try
            {
                File.Delete(path);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }


        /// <summary>
        /// 删除文件夹目录及文件
        /// </summary>
        /// <param name="directoryPath"></param>
        public static void DeleteDirectory(string directoryPath)
        {
            //在指定目录及子目录下查找文件
            if (Directory.Exists(directoryPath))
            {
                // A missing directory is ignored. DeleteAllFile removes every file and subfolder
                // beneath it but leaves directoryPath itself in place.
                DirectoryInfo dir = new DirectoryInfo(directoryPath);
                DeleteAllFile(dir);
            }
        }
        /// <summary>
        /// Works depth-first: files in this folder are deleted, then each subfolder is emptied by
        /// recursion before DirectoryInfo.Delete, which only removes empty folders. Exceptions here
        /// are not caught, so a locked or read-only file stops the walk and reaches the caller.
        /// </summary>
        private static void DeleteAllFile(DirectoryInfo dir)
        {
            DirectoryInfo[] subDirs = dir.GetDirectories();

            //删除目录下文件
            foreach (FileInfo file in dir.GetFiles())
            {
                file.Delete();
            }
            //删除子目录
            foreach (DirectoryInfo subDir in subDirs)
            {
                DeleteAllFile(subDir);
                subDir.Delete();
            }
        }
    }
}
