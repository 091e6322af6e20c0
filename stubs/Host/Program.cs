// A stand-in for what Android does to start the app: it creates the launcher activity, calls its
// OnCreate as Android's instrumentation does (with no saved state), and runs the main thread's
// looper, where the activity posted the game's run. The program ends when the game's window closes.
using Android.App;
using Android.OS;
using BrimeLio.Games.BirdVsDrone;

namespace AndroidHost
{
    static class Program
    {
        static void Main()
        {
            new Instrumentation().CallActivityOnCreate(new MainActivity(), null);
            Looper.Loop();
        }
    }
}
