// Stand-in for Mad Level Manager (outside library): src/ imports its namespace but takes no member from it; one marker type makes the import resolve.
namespace MadLevelManager { public static class MadLevelManagerNamespace { } }
