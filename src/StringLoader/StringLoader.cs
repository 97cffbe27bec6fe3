/*
 * Resolves indirect resource strings like "@dllpath,-id" by loading the module and reading that
 * string table entry; other input passes through unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace StringLoader {

  public class StringLoader : IDisposable {

    IntPtr plibPtr = new IntPtr();
    [DllImport("kernel32", CharSet = CharSet.Auto)]
    private static extern IntPtr LoadLibrary(string filename);
    [DllImport("kernel32", CharSet = CharSet.Auto)]
    private static extern bool FreeLibrary(IntPtr lib);
    [DllImport("user32", CharSet = CharSet.Auto)]
    private static extern int LoadString(IntPtr hInstance, int uID, out IntPtr buffer, int BufferMax);

    public StringLoader(string sFileName) {
      // Environment variables are expanded first; a zero handle raises Win32Exception.
      plibPtr = LoadLibrary(Environment.ExpandEnvironmentVariables(sFileName));
      if (plibPtr == IntPtr.Zero) {
        throw new Win32Exception();
      }
    }

    public string Load(int id)  {
      IntPtr hptr;
      // With a buffer size of zero, LoadString stores a read-only pointer to the resource text in
      // hptr and returns its length in characters.
      int iBuffSize = LoadString(plibPtr, id, out hptr, 0);
      if (iBuffSize == 0) return null;

      // That text is not null-terminated, so the returned length bounds the copy.
      return Marshal.PtrToStringAuto(hptr, iBuffSize);
    }

    #region IDisposable Members

    public void Dispose() {
      FreeLibrary(plibPtr);
      GC.SuppressFinalize(this);
    }

    ~StringLoader() {
      Dispose();
    }
    #endregion
  }

  public class LoadStringFromDLL {
    public static string LoadStringFromDLLByPath(string StringPath) {
      if (StringPath.StartsWith("@")) {
        string[] DLLIDArray = StringPath.Split(',');
        string LoadedString = string.Empty;
        // Exactly one comma is required, e.g. "@shell32.dll,-21769" gives path and "-21769".
        if (DLLIDArray.Length == 2) {
          string DLLPath = DLLIDArray[0].Replace("@", "");
          if (!System.IO.File.Exists(Environment.ExpandEnvironmentVariables(DLLPath))) {
            return string.Empty;
          }
          StringLoader DLL = new StringLoader(DLLPath);
          try {
            // Stripping "-" turns "-21769" into 21769; a non-numeric id throws and yields an empty
            // string.
            LoadedString = DLL.Load(Convert.ToInt32(DLLIDArray[1].Replace("-", "")));
          } catch (Exception ex) {
            System.Diagnostics.Debug.WriteLine("Could not extract String from DLL Path " + StringPath + ". Error:" + ex.Message);
            LoadedString = string.Empty;
          }
          DLL.Dispose();
          return LoadedString;
        } else
          return string.Empty;
      } else {
        return StringPath;
      }
    }
  }
}
