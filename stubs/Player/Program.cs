// The player: the engine's part in starting the program (see README).
static class PlayerMain { static void Main(string[] args) { } }
