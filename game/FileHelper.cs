/*
 * Mostly static helpers that build paths by plain string concatenation and then read, size, write,
 * move, rename, delete or test files and folders through System.IO. The methods share no state;
 * CreateFile is the only one that calls another, using CreateFolder to make sure the folder exists
 * before writing. Sizes are summed in whole kilobytes, and some methods report failure by
 * returning null, 0 or false instead of throwing.
 */
using System;
using System.IO;
/// <summary>
/// 文件操作类
/// </summary>
public sealed class FileHelper
{
    public FileHelper()
	{
    }
    /// <summary>
    /// 读取文件内容
    /// </summary>
    /// <param name="path"></param>
    /// <param name="filesName"></param>
    /// <returns></returns>
    public static string OpenFile(string path, string filesName)
    {
        // Starts as null so it can be assigned inside the try; if opening throws, the method
        // returns null before any read, so callers must treat null as "could not open".
        StreamReader stream=null;
        try
        {
             stream = File.OpenText(path + "//" + filesName);
        }
        catch (Exception)
        {

            return null;
        }
        // Reads the whole file into memory; errors raised while reading are outside the try and
        // reach the caller.
        string msg = stream.ReadToEnd();           //最后的内容赋给message字符串
        stream.Close();
        stream.Dispose();
        return msg;                 //返回字符串
    }
    /// <summary>
    /// 获取文件夹大小
    /// </summary>
    /// <param name="filePath">文件夹路径</param>
    /// <returns>文件夹的大小</returns>
    public static int GetAllFileSize(string filePath)
    {
        int n = 0;
        //判断文件夹是否存在
        if (!Directory.Exists(filePath))
        {
            return 0;
        }
        DirectoryInfo d = new DirectoryInfo(filePath);
        //获取该文件夹下的所有文件
        FileInfo[] f = d.GetFiles();
        //统计文件夹下的文件大小
        foreach (FileInfo con in f)
        {
            // Each file's length is divided by 1024 as an integer before adding, so fractions are
            // dropped per file: three files of 1500 bytes give 1+1+1 = 3 KB, not 4.
            n += Convert.ToInt32(con.Length / 1024);
        }
        //统计子文件夹下文件大小
        DirectoryInfo[] dChild = d.GetDirectories();
        if (dChild.Length > 0)
        {
            for (int i = 0; i < dChild.Length; i++)
            {
                // Recurses into each subfolder and adds its own kilobyte total, so the whole tree
                // is counted.
                n += GetAllFileSize(dChild[i].FullName);
            }
        }
        return n;		//单位为KB
    }
    /// <summary>
    /// 读取某个文件的大小
    /// </summary>
    /// <param name="filePath">文件所在路径</param>
    /// <param name="fileName">文件名</param>
    /// <returns>文件的大小</returns>
    public static int GetFileSize(string filePath, string fileName)
    {
        int n = 0;
        //判断文件是否存在
        if (!File.Exists(filePath + fileName))
        {
            return 0;
        }
        FileInfo f = new FileInfo(filePath + fileName);
        // Truncates like the folder total: 2047 bytes gives 1.
        n += Convert.ToInt32(f.Length / 1024);
        return n;		//单位为KB
    }
    /// <summary>
    /// 删除文件
    /// </summary>
    /// <param name="path">文件路径</param>
    /// <param name="filesName">文件名</param>
    /// <returns>文件是否删除成功ture为成功false为失败</returns>
    public static bool DeleteFile(string path,string filesName)
    {
        bool isPath = false;
        try
        {
            if (Directory.Exists(path))
            {
                // The result stays false when the folder or file is missing, and also when the
                // delete throws.
                if (File.Exists(path + "/" + filesName))
                {
                    File.Delete(path + "/" + filesName);
                    isPath = true;
                }
            }
        }
        catch
        {
            return isPath;
        }
        return isPath;

    }

    /// <summary>
    /// 移动文件
    /// </summary>
    /// <param name="origFile">原文件夹路径</param>
    /// <param name="newFile">新文件夹路径</param>
    /// <param name="FileName">文件名</param>
    /// <returns>是否成功</returns>
    public static bool MoveFile(string origFile,string newFile,string FileName)
    {
        // False is returned only when the source file is missing; exceptions from the move itself
        // reach the caller.
        if(File.Exists(origFile+"//"+FileName ))
        {
            if(!Directory.Exists(newFile))
            {
                Directory.CreateDirectory(newFile);
            }
            File.Move(origFile + "//" + FileName , newFile + "//" + FileName );
            return true;
        }
        return false ;
    }

    /// <summary>
    /// 获取文件名
    /// </summary>
    /// <param name="path">文件路径</param>
    /// <param name="isExtend">是否包含文件扩展名</param>
    /// <returns>返回结果</returns>
    public static string GetFileName(string path,bool isExtend)
    {
        if(isExtend)
        {
            // With isExtend true the extension is cut off: for "C:\dir\a.txt" the last backslash
            // is at 6 and the dot at 8, so Substring(7, 1) gives "a". Only backslashes are
            // searched; with none, the index is -1 and the name starts at 0.
            return path.Substring(path.LastIndexOf("\\")+1,path.LastIndexOf(".")-path.LastIndexOf("\\")-1 );
        }
        else 
        {
            // Keeps the extension: for "C:\dir\a.txt", Substring(7, 12-6-1) gives "a.txt".
            return  path.Substring(path.LastIndexOf("\\")+1, path.Length-path.LastIndexOf("\\")-1);
        }
    }

    /// <summary>
    /// 获取文件扩展名
    /// </summary>
    /// <param name="path">文件路径</param>
    /// <returns>返回结果</returns>
    public static string GetExtendName(string path)
    {
        
        // "a.txt" gives "txt"; with no dot, LastIndexOf returns -1 and the whole path comes back.
        return path.Substring(path.LastIndexOf(".")+1 , path.Length -path.LastIndexOf(".")-1);
        
    }

    /// <summary>
    /// 文件重命名
    /// </summary>
    /// <param name="originalPath">原路径</param>
    /// <param name="changePath">修改后路径</param>
    /// <param name="FileName">文件名</param>
    /// <returns>是否修改成功 成功为true</returns>
    public bool FileRename(string originalPath, string changePath,string FileName)
    {
        bool isBool = false;
        // Returns false when the source is missing or when the move throws; the exception is
        // swallowed.
        if (File.Exists(originalPath))
        {
            try
            {
                File.Move(originalPath, changePath);
                isBool = true;
            }
            catch (Exception)
            {

                
            }
        }
        return isBool;

        
    }
    /// <summary>
    /// 创建文件夹
    /// </summary>
    /// <param name="path">路径</param>
    /// <param name="FolderName">文件夹名字</param>
    /// <returns>文件夹路径</returns>
    public static string CreateFolder(string path,string FolderName)
    {
        // No separator is inserted, so path must end with one.
        string paths = path + FolderName;
        if (!Directory.Exists(paths))
        {
            Directory.CreateDirectory(paths);
        }
        return paths;  
    }
    /// <summary>
    /// 判断是否包含当前路径或文件
    /// </summary>
    /// <param name="path">路径</param>
    /// <param name="FileName">文件名</param>
    /// <returns></returns>
    public static bool havePathAndFile(string path,string FileName)
    {
        bool has = false ;
        if (Directory.Exists(path))
        {
            // An empty FileName means only the folder's existence is tested.
            if (FileName.Equals(string.Empty))
            {
                has = true;
            }
            else if (File.Exists(path + "//" + FileName))
            {
                has = true;
            }
        }
        return has ;

    }
    /// <summary>
    /// 创建文件
    /// </summary>
    /// <param name="systemPath">当前文件所在路径</param>
    /// <param name="path">文件夹路径</param>
    /// <param name="fileName">要创建的文件</param>
    /// <param name="info">要写入的内容</param>
    public static void CreateFile(string systemPath,string filePath, string fileName, string info)
    {
        // The folder is created first so that CreateText has a directory to write into.
        string path = CreateFolder(systemPath, filePath);
        FileInfo fInfo = new FileInfo(path + "/" + fileName);
        // CreateText replaces any existing file of that name.
        StreamWriter file = fInfo.CreateText();
        file.WriteLine(info);    
        file.Close();
        file.Dispose();
    }
    /// <summary>
    /// 修改文件
    /// </summary>
    /// <param name="originalPath">原路径</param>
    /// <param name="changePath">修改后路径</param>
    public static void FileRename(string originalPath, string changePath)
    {
        // Unlike the instance overload, nothing is checked and exceptions from the move reach the
        // caller.
        File.Move( originalPath,changePath);     
    }

}
