/*
 * Checks typed names one character at a time with the static helpers below. Each helper tests a
 * single UTF-16 char against fixed Unicode ranges, covering both halfwidth ASCII and fullwidth
 * forms.
 */
using UnityEngine;

public class InputStringCheckClass : MonoBehaviour
{

    public bool CheckInputStr (string str)
    {
        // 引数の文字列が null または 空文字か
        if (str == null || str == string.Empty) {
            return false;
        }

        // 各文字のかな判定を実施
        foreach (char s in str) {
            if (!IsHiragana (s) && !IsKatakana (s) && !IsAsciiDigit (s) &&
                !IsFullwidthDigit (s) && !IsUpperLatin (s) && !IsLowerLatin (s) && !IsSpace (s)) {
                return false;
            }
        }
        return true;

    }

    public static bool IsSpace (char c)
    {
        return c == 0x3000 || c == ' ';

    }

    /// <summary>
    /// Covers the hiragana block from U+3041 to U+309F plus a fixed set of single extra code
    /// points. Part of this range is also accepted by IsKatakana, which does no harm because the
    /// callers OR the results.
    /// </summary>
    public static bool IsHiragana (char c)
    {
        return (0x3041 <= c && c <= 0x309F) ||
            (c == 0x30FC || c == 0x30A0 || c == 0x301C || c == 0x2606 || c == 0x2605 || c == 0x266A || c == 0x25EF || c == 0x25CF) ||
            (c == 0x25CE);
    }

    public static bool IsKatakana (char c)
    {
        // Covers the katakana block, the katakana phonetic extensions, the combining and voiced
        // marks, and halfwidth katakana from U+FF65 to U+FF9F.
        return (0x30A0 <= c && c <= 0x30FF) ||
        (0x31F0 <= c && c <= 0x31FF) ||
        (0x3099 <= c && c <= 0x309C) ||
        (0xFF65 <= c && c <= 0xFF9F);
    }

    public static bool IsAsciiDigit (char c)
    {
        return ('0' <= c && c <= '9');
    }

    public static bool IsFullwidthDigit (char c)
    {
        // Covers fullwidth digits from U+FF10 to U+FF19, so '０' passes here but not in
        // IsAsciiDigit.
        return (0xFF10 <= c && c <= 0xFF19);
    }

    public static bool IsUpperLatin (char c)
    {
        // Covers ASCII A–Z and fullwidth Ａ–Ｚ. For example, U+FF21 passes but an accented letter
        // such as É does not.
        return ('A' <= c && c <= 'Z') || 
               (0xFF21 <= c && c <= 0xFF3A);
    }

    public static bool IsLowerLatin (char c)
    {
        return ('a' <= c && c <= 'z') || 
               (0xFF41 <= c && c <= 0xFF5A);
    }    
}
