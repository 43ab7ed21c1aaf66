/*
 * Stand-in for the Mirilio offer-wall SDK: the wall (Mirilio_Wall) and the icon manager
 * (MirilioIconManager). Nothing is shown; each call prints one line to standard output.
 */
using System;
using UnityEngine;

public static class Mirilio_Wall
{
    public static void InitMirilioWallMediation(string mediaCode) { Console.WriteLine("[Mirilio] wall mediation started with media code " + mediaCode); }
    public static void MirilioWall() { Console.WriteLine("[Mirilio] wall shown"); }
    public static void showMediationWall() { Console.WriteLine("[Mirilio] mediation wall shown"); }
}

public class MirilioIconManager : MonoBehaviour
{
    public void MirilioIconClear() { Console.WriteLine("[Mirilio] icons cleared"); }
    public void MirilioIconVisible(bool visible) { Console.WriteLine("[Mirilio] icons " + (visible ? "shown" : "hidden")); }
}
