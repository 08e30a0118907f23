// Stand-in for the platform SDK's native (Java) tools: what they keep about the player on the
// device, here in memory.
public static class AJavaTools
{
    public static class PlayerInfo
    {
        static bool tutorialCompleted;

        public static bool IsTutorialCompleted() { return tutorialCompleted; }

        public static void SetTutorialCompleted(bool completed) { tutorialCompleted = completed; }
    }
}
