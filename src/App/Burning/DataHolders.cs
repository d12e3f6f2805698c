/*
 * Declares plain data holders and integer constants for the burning code. None of these types does
 * more than store values.
 */
namespace App.Burning {
    /// <summary>
    /// One progress report that FormMain posts to its UI thread.
    /// </summary>
    internal class Reading {
        /// <summary>
        /// Percentages are ints, byte amounts are doubles and Done/Total are longs. Nothing here
        /// links them or checks their ranges.
        /// </summary>
        public int FilePercent;
        public int TotalPercent;
        public double BytesWritten;
        public double ImageSize;
        public long Done;
        public long Total;
    }

    /// <summary>
    /// Status levels.
    /// </summary>
    public class LevelState {
        public const int NormalState = 0;
        public const int WarningState = 1;
        public const int CriticalState = 2;
    }

    /// <summary>
    /// Holds a text and a description, which both start from the same string-table entry. SetText
    /// replaces only Text and always returns 0.
    /// </summary>
    internal class TextHolder {
        public int SetText(string text) {
            Text = text;
            return 0;
        }
        public string Text = App.StringTable.GetString9();
        public string Description = App.StringTable.GetString9();
    }

    /// <summary>
    /// Adds no members to TextHolder.
    /// </summary>
    internal class TitleText : TextHolder {
    }

    internal class SubtitleText : TextHolder {
    }

    /// <summary>
    /// Eighteen consecutive codes, Mode00 = 0 through Mode17 = 17, each equal to the number in its
    /// name.
    /// </summary>
    public class ModeCode {
        public const int Mode00 = 0;
        public const int Mode01 = 1;
        public const int Mode02 = 2;
        public const int Mode03 = 3;
        public const int Mode04 = 4;
        public const int Mode05 = 5;
        public const int Mode06 = 6;
        public const int Mode07 = 7;
        public const int Mode08 = 8;
        public const int Mode09 = 9;
        public const int Mode10 = 10;
        public const int Mode11 = 11;
        public const int Mode12 = 12;
        public const int Mode13 = 13;
        public const int Mode14 = 14;
        public const int Mode15 = 15;
        public const int Mode16 = 16;
        public const int Mode17 = 17;
    }

    /// <summary>
    /// Fields only, with no initialisers, so the strings start as null and the numbers as 0 until
    /// assigned.
    /// </summary>
    public class ConnectionInfo {
        public int Pid;
        public int CodecType;
        public string Attributes;
        public string StreamType;
        public string Language;
        public string Coding;
    }
}
