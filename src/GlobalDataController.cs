/*
 * Reads and writes the player's settings and the pro flag in PlayerPrefs, one key each. Bools are
 * stored as 1 or 0 and read back as true only for 1. A key that was never set gives sound 1, drag
 * 0.01, graphics level 2, and bloom, color correction and DOF on, with pro off.
 */
using UnityEngine;

/// <summary>
/// Settings and the pro version, kept in PlayerPrefs.
/// </summary>
public static class GlobalDataController
{
    /// <summary>
    /// Any stored value other than 1, such as 2, reads as no pro version.
    /// </summary>
    public static bool HasProVersion() { return PlayerPrefs.GetInt("ProVersion", 0) == 1; }
    public static void SetProVersion(bool value) { PlayerPrefs.SetInt("ProVersion", value ? 1 : 0); }

    public static float GetSoundValue() { return PlayerPrefs.GetFloat("Sound", 1f); }
    public static void SetSoundValue(float value) { PlayerPrefs.SetFloat("Sound", value); }

    public static float GetDragValue() { return PlayerPrefs.GetFloat("Drag", 0.01f); }
    public static void SetDragValue(float value) { PlayerPrefs.SetFloat("Drag", value); }

    public static int GetGraphicsLevel() { return PlayerPrefs.GetInt("Graphics", 2); }
    public static void SetGraphicsLevel(int value) { PlayerPrefs.SetInt("Graphics", value); }

    public static bool HasBloom() { return PlayerPrefs.GetInt("Bloom", 1) == 1; }
    public static void SetBloom(bool value) { PlayerPrefs.SetInt("Bloom", value ? 1 : 0); }

    public static bool HasColorCorrection() { return PlayerPrefs.GetInt("ColorCorrection", 1) == 1; }
    public static void SetHasColorCorrection(bool value) { PlayerPrefs.SetInt("ColorCorrection", value ? 1 : 0); }

    public static bool HasDOF() { return PlayerPrefs.GetInt("DOF", 1) == 1; }
    public static void SetDOF(bool value) { PlayerPrefs.SetInt("DOF", value ? 1 : 0); }
}
