// Stand-in for Boomlagoon JSON (outside library): src/ imports its namespace but takes no member from it; one marker type makes the import resolve.
namespace Boomlagoon.JSON { public static class JSONNamespace { } }
