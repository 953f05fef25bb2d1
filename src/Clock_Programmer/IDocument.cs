namespace Clock_Programmer
{
    /// <summary>
    /// What a view asks of its document: its state, and the commands of its menus, toolbar and log.
    /// </summary>
    public interface IDocument
    {
        IView GetActiveView();
        bool GetStatus(enumStatusBar status);
        bool IsDocActive();
        string GetLogFile();
        void actFileLoad();
        void actFileSave();
        void actExit();
        void actToolBarShow(bool state);
        void actStatusBarShow(bool state);
        void actSetLogColumnWidth(int column, int width);
        void actLogGridSetSelection(int[] rows);
        void actLogGridClear();
        void actLogGridCopy(string str);
        void actLogGridSave(string str);
        void actLogGridSaveAs(string str);
    }
}
