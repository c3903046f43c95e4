// Stand-in for Fabric Crashlytics: a test crash throws.
namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void Crash() => throw new System.Exception("Crashlytics test crash");
    }
}
