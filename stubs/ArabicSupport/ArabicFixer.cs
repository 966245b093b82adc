// Stand-in for the ArabicSupport library (outside code, not served): Fix joins Arabic letters into their contextual
// presentation forms (Unicode Arabic Presentation Forms-B: isolated, final, initial, medial, and the lam-alef
// ligatures) and puts the line in left-to-right display order as a right-to-left paragraph shows it (Arabic runs
// reversed, Latin words and numbers kept in reading order). Written from Unicode's joining and bidi rules.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        private const char Lam = '\u0644';

        // Plain Fix drops tashkeel and shows Hindu (Arabic-Indic) digits.
        public static string Fix(string str)
        {
            return Fix(str, false, true);
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            string[] lines = str.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = FixLine(lines[i], showTashkeel, useHinduNumbers);
            }
            return string.Join("\n", lines);
        }

        // A base character with the marks that sit on it, and its bidi class.
        private sealed class Cluster
        {
            public StringBuilder text = new StringBuilder();
            public char bidi;
            public int level;
        }

        private static string FixLine(string line, bool showTashkeel, bool useHinduNumbers)
        {
            List<char> chars = new List<char>();
            foreach (char c in line)
            {
                if (IsTashkeel(c) && !showTashkeel)
                {
                    continue;
                }
                chars.Add(useHinduNumbers && c >= '0' && c <= '9' ? (char)('\u0660' + (c - '0')) : c);
            }

            List<Cluster> clusters = Shape(chars);
            ResolveBidi(clusters);
            Reorder(clusters);

            StringBuilder result = new StringBuilder();
            foreach (Cluster cluster in clusters)
            {
                if (cluster.level % 2 == 1 && cluster.text.Length == 1)
                {
                    result.Append(Mirror(cluster.text[0]));
                }
                else
                {
                    result.Append(cluster.text);
                }
            }
            return result.ToString();
        }

        // ---- Joining (logical order) ----

        private static List<Cluster> Shape(List<char> chars)
        {
            List<Cluster> clusters = new List<Cluster>();
            for (int i = 0; i < chars.Count; i++)
            {
                char c = chars[i];
                if (IsTashkeel(c) && clusters.Count > 0)
                {
                    clusters[clusters.Count - 1].text.Append(c);
                    continue;
                }

                Cluster cluster = new Cluster { bidi = BidiClass(c) };
                int next = NextBase(chars, i);
                if (c == Lam && next >= 0 && LamAlef(chars[next], false) != '\0')
                {
                    // Lam and alef become one ligature; it only joins to the letter before.
                    cluster.text.Append(LamAlef(chars[next], JoinsBefore(chars, i)));
                    for (int m = i + 1; m < next; m++)
                    {
                        cluster.text.Append(chars[m]);
                    }
                    i = next;
                    clusters.Add(cluster);
                    continue;
                }

                cluster.text.Append(Form(c, JoinsBefore(chars, i), JoinsAfter(chars, i)));
                clusters.Add(cluster);
            }
            return clusters;
        }

        // The letter at i connects to the letter before it.
        private static bool JoinsBefore(List<char> chars, int i)
        {
            char self = JoiningType(chars[i]);
            if (self != 'D' && self != 'R' && self != 'C')
            {
                return false;
            }
            for (int j = i - 1; j >= 0; j--)
            {
                char t = JoiningType(chars[j]);
                if (t == 'T')
                {
                    continue;
                }
                return t == 'D' || t == 'C';
            }
            return false;
        }

        // The letter at i connects to the letter after it (a lam before an alef is taken by the ligature).
        private static bool JoinsAfter(List<char> chars, int i)
        {
            char self = JoiningType(chars[i]);
            if (self != 'D' && self != 'C')
            {
                return false;
            }
            int k = NextBase(chars, i);
            if (k < 0)
            {
                return false;
            }
            char t = JoiningType(chars[k]);
            return t == 'D' || t == 'R' || t == 'C';
        }

        private static int NextBase(List<char> chars, int i)
        {
            for (int k = i + 1; k < chars.Count; k++)
            {
                if (JoiningType(chars[k]) != 'T')
                {
                    return k;
                }
            }
            return -1;
        }

        // D: joins both sides, R: joins the letter before only, C: tatweel and ZWJ, T: marks (skipped), U: none.
        private static char JoiningType(char c)
        {
            if (IsTashkeel(c))
            {
                return 'T';
            }
            if (c == '\u0640' || c == '\u200D')
            {
                return 'C';
            }
            int isolated = IsolatedForm(c);
            if (isolated == 0 || c == '\u0621')
            {
                return 'U';
            }
            return FormCount(c) == 4 ? 'D' : 'R';
        }

        private static char Form(char c, bool before, bool after)
        {
            int isolated = IsolatedForm(c);
            if (isolated == 0)
            {
                return c;
            }
            int count = FormCount(c);
            if (count == 4 && before && after)
            {
                return (char)(isolated + 3);
            }
            if (count == 4 && after)
            {
                return (char)(isolated + 2);
            }
            if (count >= 2 && before)
            {
                return (char)(isolated + 1);
            }
            return (char)isolated;
        }

        // Presentation Forms-B code of the isolated form; final, initial and medial follow it.
        private static int IsolatedForm(char c)
        {
            switch (c)
            {
                case '\u0621': return 0xFE80;
                case '\u0622': return 0xFE81;
                case '\u0623': return 0xFE83;
                case '\u0624': return 0xFE85;
                case '\u0625': return 0xFE87;
                case '\u0626': return 0xFE89;
                case '\u0627': return 0xFE8D;
                case '\u0628': return 0xFE8F;
                case '\u0629': return 0xFE93;
                case '\u062A': return 0xFE95;
                case '\u062B': return 0xFE99;
                case '\u062C': return 0xFE9D;
                case '\u062D': return 0xFEA1;
                case '\u062E': return 0xFEA5;
                case '\u062F': return 0xFEA9;
                case '\u0630': return 0xFEAB;
                case '\u0631': return 0xFEAD;
                case '\u0632': return 0xFEAF;
                case '\u0633': return 0xFEB1;
                case '\u0634': return 0xFEB5;
                case '\u0635': return 0xFEB9;
                case '\u0636': return 0xFEBD;
                case '\u0637': return 0xFEC1;
                case '\u0638': return 0xFEC5;
                case '\u0639': return 0xFEC9;
                case '\u063A': return 0xFECD;
                case '\u0641': return 0xFED1;
                case '\u0642': return 0xFED5;
                case '\u0643': return 0xFED9;
                case '\u0644': return 0xFEDD;
                case '\u0645': return 0xFEE1;
                case '\u0646': return 0xFEE5;
                case '\u0647': return 0xFEE9;
                case '\u0648': return 0xFEED;
                case '\u0649': return 0xFEEF;
                case '\u064A': return 0xFEF1;
                default: return 0;
            }
        }

        private static int FormCount(char c)
        {
            switch (c)
            {
                case '\u0621':
                    return 1;
                case '\u0622':
                case '\u0623':
                case '\u0624':
                case '\u0625':
                case '\u0627':
                case '\u0629':
                case '\u062F':
                case '\u0630':
                case '\u0631':
                case '\u0632':
                case '\u0648':
                case '\u0649':
                    return 2;
                default:
                    return IsolatedForm(c) == 0 ? 0 : 4;
            }
        }

        // The lam-alef ligature for this alef, or '\0' when c is no alef.
        private static char LamAlef(char alef, bool final)
        {
            int isolated;
            switch (alef)
            {
                case '\u0622': isolated = 0xFEF5; break;
                case '\u0623': isolated = 0xFEF7; break;
                case '\u0625': isolated = 0xFEF9; break;
                case '\u0627': isolated = 0xFEFB; break;
                default: return '\0';
            }
            return (char)(final ? isolated + 1 : isolated);
        }

        private static bool IsTashkeel(char c)
        {
            return (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
        }

        // ---- Bidi (one right-to-left paragraph) ----

        // R right-to-left letter, L left-to-right letter, N number, S separator (+ - , . : /), E terminator (% $ # ...),
        // O other neutral (spaces, punctuation).
        private static char BidiClass(char c)
        {
            if ((c >= '0' && c <= '9') || (c >= '\u0660' && c <= '\u0669') || (c >= '\u06F0' && c <= '\u06F9'))
            {
                return 'N';
            }
            if (c == '\u066A' || c == '%' || c == '$' || c == '#' || c == '\u00B0' || c == '\u2030' || c == '\u00A3' || c == '\u20AC')
            {
                return 'E';
            }
            if (c == '+' || c == '-' || c == ',' || c == '.' || c == ':' || c == '/' || c == '\u060C' || c == '\u066B' || c == '\u066C')
            {
                return 'S';
            }
            if ((c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF'))
            {
                return 'R';
            }
            if (char.IsLetter(c))
            {
                return 'L';
            }
            return 'O';
        }

        private static void ResolveBidi(List<Cluster> clusters)
        {
            int n = clusters.Count;
            char[] t = new char[n];
            for (int i = 0; i < n; i++)
            {
                t[i] = clusters[i].bidi;
            }

            // A single separator between two numbers belongs to the number (1,000 and 12:30).
            for (int i = 1; i < n - 1; i++)
            {
                if (t[i] == 'S' && t[i - 1] == 'N' && t[i + 1] == 'N')
                {
                    t[i] = 'N';
                }
            }
            // Terminators next to a number belong to it (50%).
            for (int i = 0; i < n; i++)
            {
                if (t[i] != 'E')
                {
                    continue;
                }
                int j = i;
                while (j < n && t[j] == 'E')
                {
                    j++;
                }
                bool nextToNumber = (i > 0 && t[i - 1] == 'N') || (j < n && t[j] == 'N');
                for (int k = i; k < j; k++)
                {
                    t[k] = nextToNumber ? 'N' : 'O';
                }
                i = j - 1;
            }
            for (int i = 0; i < n; i++)
            {
                if (t[i] == 'S')
                {
                    t[i] = 'O';
                }
            }
            // Numbers inside left-to-right text read as that text.
            char lastStrong = 'R';
            for (int i = 0; i < n; i++)
            {
                if (t[i] == 'L' || t[i] == 'R')
                {
                    lastStrong = t[i];
                }
                else if (t[i] == 'N' && lastStrong == 'L')
                {
                    t[i] = 'L';
                }
            }
            // Neutrals take the direction around them when both sides agree (numbers count as right-to-left there),
            // else the paragraph's, right-to-left.
            for (int i = 0; i < n; i++)
            {
                if (t[i] != 'O')
                {
                    continue;
                }
                int j = i;
                while (j < n && t[j] == 'O')
                {
                    j++;
                }
                char before = i > 0 ? Strong(t[i - 1]) : 'R';
                char after = j < n ? Strong(t[j]) : 'R';
                char resolved = before == after ? before : 'R';
                for (int k = i; k < j; k++)
                {
                    t[k] = resolved;
                }
                i = j - 1;
            }
            for (int i = 0; i < n; i++)
            {
                clusters[i].level = t[i] == 'R' ? 1 : 2;
            }
        }

        private static char Strong(char t)
        {
            return t == 'L' ? 'L' : 'R';
        }

        // Left-to-right runs are reversed, then the whole line, so they read forwards inside the reversed line.
        private static void Reorder(List<Cluster> clusters)
        {
            int i = 0;
            while (i < clusters.Count)
            {
                if (clusters[i].level < 2)
                {
                    i++;
                    continue;
                }
                int j = i;
                while (j < clusters.Count && clusters[j].level >= 2)
                {
                    j++;
                }
                clusters.Reverse(i, j - i);
                i = j;
            }
            clusters.Reverse();
        }

        private static char Mirror(char c)
        {
            switch (c)
            {
                case '(': return ')';
                case ')': return '(';
                case '[': return ']';
                case ']': return '[';
                case '{': return '}';
                case '}': return '{';
                case '<': return '>';
                case '>': return '<';
                case '\u00AB': return '\u00BB';
                case '\u00BB': return '\u00AB';
                default: return c;
            }
        }
    }
}
