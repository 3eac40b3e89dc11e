// The start: runs the Small Basic program.
internal static class Start
{
    /// <summary>
    /// This hands over to _Main, which holds the setup and the game loop.
    /// </summary>
    private static void Main() => _SmallBasicProgram._Main();
}
