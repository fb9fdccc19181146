// Stand-in for the clipboard plug-in: it keeps the last text copied.
public static class ClipboardManager
{
    public static string Text { get; private set; }

    public static void CopyToClipBoard(string text) { Text = text; }
}
