public static class GlobalSettings
{
    public static DatabaseMode DatabaseMode = DatabaseMode.OFFLINE;

    // Base address of the game server; the PHP pages are appended to it.
    public static string ServerUrl = "http://127.0.0.1:8080/";
}
