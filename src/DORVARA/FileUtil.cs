/*
 * Static file helpers: read a whole file as text, delete a file, or load a text asset from
 * Resources. The reader opens the file read-only and closes it after reading. A missing resource
 * makes the cast null and reading text throw.
 */
using System.IO;

namespace DORVARA {
  public class FileUtil
  {
    public static string GetTextInFile (string filePath)
    {
      using (StreamReader sr = new StreamReader (new FileStream (filePath, FileMode.Open, FileAccess.Read))) {
        return sr.ReadToEnd ();
      }
    }

    public static void DeleteFile (string filePath)
    {
      File.Delete (filePath);
    }

    public static string LoadTextFileFromResources(string filePath){
      return ((UnityEngine.TextAsset)UnityEngine.Resources.Load (filePath)).text;
    }
  }
}
