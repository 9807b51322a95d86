// Stand-in for the Google Data spreadsheet client (Google.GData.Spreadsheets; not available here): types
// only, as the game holds them as fields and calls nothing on them.
namespace Google.GData.Spreadsheets
{
    public class SpreadsheetsService { }
    public class SpreadsheetEntry { }
}
