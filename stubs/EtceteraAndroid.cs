// Stand-in for the Etcetera Android plug-in's text-to-speech, a device service: it writes to
// standard output what the device would do.
using System;

public static class EtceteraAndroid
{
    public static void setSpeechRate(float rate)
    {
        Console.WriteLine("TTS: speech rate " + rate);
    }

    public static void speak(string text)
    {
        Console.WriteLine("TTS: says \"" + text + "\"");
    }

    public static void stop()
    {
        Console.WriteLine("TTS: stops");
    }
}
