/*
 * Holds the program settings as static fields with built-in defaults. Load reads them from
 * bumblebee.ini in the application's startup directory, and Save writes them back. Save uses the
 * IniFile that Load creates, so Load has to run first. Both methods swallow all file errors.
 */
using System.Collections.Generic;
using BumbleBee;
using System.Windows.Forms;

namespace BumbleBee
{
  /// <summary>
  /// Loads and saves settings from ini-file.
  /// </summary>
  class Settings
  {
      public const int ACTION_OPEN = 0;
      public const int ACTION_TASKLIST = 1;

      /// <summary>
      /// Parallel arrays: the name at each index belongs to the value at the same index, which lets
      /// a constant setting be stored by name. For example, RELOAD_ASK (2) pairs with "Ask".
      /// </summary>
      public static int[] actions = {ACTION_OPEN, ACTION_TASKLIST};
      public static string[] actionNames = {"Open", "Execute Task List"};

      public const int RELOAD_YES = 0;
      public const int RELOAD_NO = 1;
      public const int RELOAD_ASK = 2;

      public static int[] relActions = { RELOAD_YES, RELOAD_NO, RELOAD_ASK };
      public static string[] relActionNames = { "Yes", "No", "Ask" };

      /// <summary>
      /// Bit flags for the task list. Each is a distinct power of two, so they combine in
      /// executelist; reload, upload and run together give 1 + 4 + 16 = 21.
      /// </summary>
      public const int EXECUTE_LIST_RELOAD = 1;
      public const int EXECUTE_LIST_ERASE = 2;
      public const int EXECUTE_LIST_UPLOAD = 4;
      public const int EXECUTE_LIST_VERIFY = 8;
      public const int EXECUTE_LIST_RUN = 16;

    static IniFile ini;

    public static int port = 1;
    public static int baudrate = 19200;
    public static bool rts = false;
    public static bool dtr = false;
    public static bool showSuccesDialogs = true;
    public static bool makeSounds = true;
    public static string selectedTarget = null;
    public static int defaultAction = ACTION_OPEN;
    public static bool miniWindow = false;
    public static int autoReload = RELOAD_NO;
    public static int TTYBaudrate = 19200;
    public static int executelist = 0;
    public static bool autoClose = false;
    public static bool verifySetTarget = true;


    public static void Load()
    {
      ini = new IniFile(Application.StartupPath + "/bumblebee.ini");
      // If reading fails partway, fields read before the failure keep their new values and the
      // rest keep their previous ones.
      try
      {
        ini.readFile();
        port = ini.getIntValue("port", 1);
        baudrate = ini.getIntValue("baudrate", 19200);
        rts = ini.getBooleanValue("rts", false);
        dtr = ini.getBooleanValue("dtr", false);
        showSuccesDialogs = ini.getBooleanValue("showsuccesdialogs", true);
        makeSounds = ini.getBooleanValue("makesounds", true);
        defaultAction = ini.getConstIntValue("default action", ACTION_OPEN, actionNames, actions);
        miniWindow = ini.getBooleanValue("miniwindow", false);
        autoReload = ini.getConstIntValue("autoreload", RELOAD_NO, relActionNames, relActions);
        TTYBaudrate = ini.getIntValue("TTYbaudrate", 19200);
        executelist = ini.getIntValue("executelist", 0);
        verifySetTarget = ini.getBooleanValue("verifysettarget", true);
      }
      catch
      { }
    }

    public static void Save()
    {
      // All values are put into the IniFile before it is written, and a failed write is ignored
      // without telling the user.
      ini.setIntValue("port", port);
      ini.setIntValue("baudrate", baudrate);
      ini.setBooleanValue("rts", rts);
      ini.setBooleanValue("dtr", dtr);
      ini.setBooleanValue("showsuccesdialogs", showSuccesDialogs);
      ini.setBooleanValue("makesounds", makeSounds);
      ini.setConstIntValue("default action", defaultAction, actionNames, actions);
      ini.setBooleanValue("miniwindow", miniWindow);
      ini.setConstIntValue("autoreload", autoReload, relActionNames, relActions);
      ini.setIntValue("TTYbaudrate", TTYBaudrate);
      ini.setIntValue("executelist", executelist);
      ini.setBooleanValue("verifysettarget", verifySetTarget);
      try
      {
        ini.writeFile();
      }
      catch
      { }
    }
  }
}
