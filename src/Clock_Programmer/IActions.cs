/*
 * Document casts each of its views to this interface and pushes every change through it: file
 * details into the labels, device lists, log rows, column widths, selection, enable states and bar
 * visibility. A view must implement it to be added, since AddView casts to it.
 */
using System;

namespace Clock_Programmer
{
    /// <summary>
    /// Actions that the document calls on every view; FormView implements them.
    /// </summary>
    public interface IActions
    {
        void actLoadDeviceList(String[] list);
        void actSetActiveDevice(String device);
        void actSetActivePort(String port);
        /// <summary>
        /// Document's Log always passes ShowTime true; the tests see the action text end with " at
        /// " and a time.
        /// </summary>
        void actSetLogData(String Actions, String Results, bool ShowTime);
        /// <summary>
        /// Rows come newest first; in the tests, an entry with fewer than two strings is skipped.
        /// </summary>
        void actSetLogRange(String[][] rows);
        void actSetlabel1(string data);
        void actSetlabel2(string data);
        void actSetlabel4(string data);
        void actSetlabel6(string data);
        void actSetlabel7(string data);
        void actSetlabel8(string data);
        void actDisconnect();
        void actFileLoad();
        void actFileSave();
        void actUpgradeFirmware();
        void actChecksum();
        void actRead();
        void actVerify();
        void actProgram();
        void actConnect();
        void actCheckForUpdate();
        void actCheckForJEDEC();
        void actHelp();
        void actAboutBox();
        void actExit();
        void actToolBarShow(bool state);
        void actStatusBarShow(bool state);
        void actSetView(enumViews view);
        void actShowExecutionTime(int time);
        void actShowPowerStatus(String status);
        void actUpdateReminder();
        void actUpdateReminderMsg(String msg);
        /// <summary>
        /// Document calls this with IsDocActive true.
        /// </summary>
        void actSetLogColumnWidth(int column, int width);
        void actLogGridSetSelection(int[] rows);
        void actLogGridClear();
        void actLogGridCopy(string str);
        void actLogGridSave(string str);
        void actLogGridSaveAs(string str);
        void actEnableSave(bool state);
        void actEnableProgram(bool state);
        void actEnableRead(bool state);
        void actEnableChecksum(bool state);
        void actEnableVerify(bool state);
        void actEnableFileLoad(bool state);
        void actEnableConnect(bool state);
        void actEnableDisconnect(bool state);
        void actEnableDeviceList(bool state);
    }
}
