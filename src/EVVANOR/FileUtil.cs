/*
 * Wraps common file operations on the persistent data folder, on paths under the process's current
 * directory, and on absolute paths. Read and write helpers catch exceptions, log them as warnings,
 * and report failure by returning false or an empty string, so a caller cannot tell a missing file
 * from an empty one. WriteFile(path, name, text) and WriteFileInProject write UTF-8 with a
 * byte-order mark and WriteFileByPath writes it without one; the readers accept both. The folder
 * delete and copy helpers walk directories recursively and, unlike DeleteFileByPath, let
 * exceptions reach the caller.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using System.Text.RegularExpressions;
using System;

namespace EVVANOR
{
    public class FileUtil
    {
        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="FilePath">路径</param>
        /// <param name="FileName">文件名称</param>
        /// <param name="Text">写入内容</param>
        public static bool WriteFile(string FilePath, string FileName, string Text)
        {
            // Path and name are joined as given, so FilePath must end with a separator.
            // File.Create overwrites an existing file; a missing directory throws and is reported
            // as false.
            try
            {
                using (FileStream filestream = File.Create((FilePath + FileName)))
                {
                    // With Encoding.UTF8, StreamWriter writes a byte-order mark at the start of
                    // the file.
                    using (StreamWriter sw = new StreamWriter(filestream, Encoding.UTF8))
                    {
                        sw.Write(Text);
                        sw.Flush();
                        sw.Close();
                    }
                    filestream.Close();
                }

            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="FileName">在persistentDataPath下的相对路径</param>
        /// <param name="Text">写入内容</param>
        public static bool WriteFile(string FileName, string Text)
        {
            try
            {
                // WriteFileByPath reports failure by return value and does not throw,
                // so its result is passed on.
                if (!WriteFileByPath(Application.persistentDataPath + "//" + FileName, Text))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="FilePath">路径</param>
        /// <param name="Text">写入内容</param>
        public static bool WriteFileByPath(string FilePath, string Text)
        {
            try
            {
                using (FileStream filestream = File.Create(FilePath))
                {
                    // UTF8Encoding(false) writes no byte-order mark.
                    UTF8Encoding u8 = new UTF8Encoding(false);
                    using (StreamWriter sw = new StreamWriter(filestream, u8))
                    {
                        sw.Write(Text);
                        sw.Flush();
                        sw.Close();
                    }
                    filestream.Close();
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="FileName">在persistentDataPath下的相对路径</param>
        public static string ReadFile(string FileName)
        {
            return ReadFileByPath(Application.persistentDataPath + "//" + FileName);
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="FilePath">路径</param>
        public static string ReadFileByPath(string FilePath)
        {
            string filePath = FilePath;
            string data = string.Empty;
            // A missing file and a read error both return string.Empty, the same result as an
            // empty file.
            if (!File.Exists(filePath))
            {
                return string.Empty;
            }
            try
            {
                using (FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                {
                    // StreamReader detects and drops a UTF-8 byte-order mark, so files from either
                    // writer read back the same.
                    using (StreamReader sr = new StreamReader(fileStream, Encoding.UTF8))
                    {
                        data = sr.ReadToEnd();
                        sr.Close();
                    }
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
                return string.Empty;
            }
            return data;
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="FileName">在persistentDataPath下的相对路径</param>
        public static void DeleteFile(string FileName)
        {
            // Joins with a single slash, unlike ReadFile and WriteFile.
            DeleteFileByPath(Application.persistentDataPath + "/" + FileName);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="path"></param>
        public static void DeleteFileByPath(string path)
        {
            string filePath = path;
            // A missing file is ignored; a failed delete is logged, not thrown.
            if (!File.Exists(filePath))
            {
                return;
            }
            try
            {
                File.Delete(filePath);
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
            }
        }

        /// <summary>
        /// 写入项目目录下的文件
        /// </summary>
        /// <param name="filePath"></param>
        public static void WriteFileInProject(string filePath, string Text)
        {
            try
            {
                string fullPath = System.Environment.CurrentDirectory + "//" + filePath;
                // The greedy pattern matches everything before the last '/', which is the
                // directory part: .../LocalSettings/EVVANOR/EditorLocalData.json gives
                // .../LocalSettings/EVVANOR. A path with no '/' writes nothing and logs nothing.
                Match match = Regex.Match(fullPath, @".+(?=\/)");
                if (match.Success)
                {
                    if (!Directory.Exists(match.Value))
                    {
                        Directory.CreateDirectory(match.Value);
                    }
                    using (FileStream filestream = File.Create(fullPath))
                    {
                        // Written as UTF-8 with a byte-order mark; any exception is logged, and
                        // the caller gets no result either way.
                        using (StreamWriter sw = new StreamWriter(filestream, Encoding.UTF8))
                        {
                            sw.Write(Text);
                            sw.Flush();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
            }
        }

        /// <summary>
        /// 读取项目目录下的文件
        /// </summary>
        /// <param name="filePath"></param>
        public static string ReadFileInProject(string filePath)
        {
            // A missing file or a read failure returns string.Empty, which EditorLocalData treats
            // as no saved data.
            string fullPath = System.Environment.CurrentDirectory + "//" + filePath;
            if (!File.Exists(fullPath))
            {
                return string.Empty;
            }
            string data = string.Empty;
            try
            {
                using (FileStream fileStream = File.Open(fullPath, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader sr = new StreamReader(fileStream, Encoding.UTF8))
                    {
                        data = sr.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
                return string.Empty;
            }
            return data;
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        public static void DeleteDirectory(string directoryPath, bool isDeleteRoot = false)
        {
            // A missing directory is a no-op. With isDeleteRoot the root is then deleted
            // recursively, along with anything DeleteAllFile left, such as a protected res folder.
            // Exceptions are not caught.
            if (Directory.Exists(directoryPath))
            {
                DeleteAllFile(new DirectoryInfo(directoryPath));
                if (isDeleteRoot)
                {
                    Directory.Delete(directoryPath, true);
                }
            }
        }

        /// <summary>
        /// 删除文件夹 下所有文件
        /// </summary>
        public static void DeleteAllFile(DirectoryInfo dir)
        {
            // Files at this level are deleted before recursing, and each subfolder is deleted once
            // it has been emptied.
            DirectoryInfo[] dis = dir.GetDirectories();

            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo fileinfo in files)
            {
                fileinfo.Delete(); //删除指定文件 

            }

            foreach (DirectoryInfo di in dis)
            {
                //保护java下的 res文件夹
                if (dir.Name == "Android" && di.Name == "res")
                {
                    // A folder named res directly under a folder named Android is neither emptied
                    // nor deleted.
                    continue;
                }
                DeleteAllFile(di); // 递归删除子文件夹 
                di.Delete(); // 删除已空文件夹                  
            }
        }

        /// <summary>
        /// 文件夹拷贝
        /// </summary>
        public static void CopyFolder(string sourcePath, string destPath)
        {
            // Copies the files, overwriting existing ones, then recurses into subfolders and
            // creates destination folders as needed; a missing source does nothing.
            if (Directory.Exists(sourcePath))
            {
                if (!Directory.Exists(destPath))
                {
                    //目标目录不存在则创建
                    Directory.CreateDirectory(destPath);
                }
                //获得源文件下所有文件
                List<string> files = new List<string>(Directory.GetFiles(sourcePath));
                files.ForEach(c =>
                {
                    string destFile = Path.Combine(destPath, Path.GetFileName(c));
                    File.Copy(c, destFile, true);//覆盖模式
                });
                //获得源文件下所有目录文件
                List<string> folders = new List<string>(Directory.GetDirectories(sourcePath));

                folders.ForEach(c =>
                {
                    string destDir = Path.Combine(destPath, Path.GetFileName(c));
                    CopyFolder(c, destDir);//构建目标路径,递归复制文件
                });

            }
        }

        /// <summary> 
        /// 拷贝文件
        /// </summary> 
        /// <param name="sourceFileName">源文件目录</param> 
        /// <param name="destFileName">目的文件目录</param> 
        /// <param name="overwrite">是否覆盖</param> 
        public static void CopyFile(string sourceFileName, string destFileName, bool overwrite)
        {

            // File.Copy exceptions, such as an existing target when overwrite is false, reach the
            // caller.
            File.Copy(sourceFileName, destFileName, overwrite);

        }


    }
}
