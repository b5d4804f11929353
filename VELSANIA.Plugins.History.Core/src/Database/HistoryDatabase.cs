namespace VELSANIA.Plugins.History.Core.Database { public static class HistoryDatabase {} }
