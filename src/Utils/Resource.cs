using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;

namespace bravaNia.Utils
{
    /// <summary>
    /// The program's user-visible texts. They come from an embedded text file of "key=text" lines
    /// (bravaNia.text.resources.txt); lines starting with '#' and lines without '=' are skipped.
    /// </summary>
    public class Resource
    {
        private const string DefaultLanguage = "tr";

        private static Hashtable texts = new Hashtable();

        /// <summary>
        /// Loads asmNamespace + "." + file from the program's embedded resources. For a language
        /// other than the default, a file named with the language before its extension (for
        /// example text.resources.en.txt) is taken when the program holds one; a null language,
        /// or one without its own file, gets the default file.
        /// </summary>
        public static void LoadTexts(string asmNamespace, string file, string language)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            Stream stream = null;

            if (language != null && language.Length > 0 && language != DefaultLanguage)
            {
                stream = asm.GetManifestResourceStream(asmNamespace + "." + Path.ChangeExtension(file, language + Path.GetExtension(file)));
            }
            if (stream == null)
            {
                stream = asm.GetManifestResourceStream(asmNamespace + "." + file);
            }
            if (stream == null)
                return;

            Hashtable loaded = new Hashtable();
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("#"))
                        continue;
                    int i = line.IndexOf('=');
                    if (i <= 0)
                        continue;
                    // Values may hold line breaks written as \n.
                    loaded[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
                }
            }
            texts = loaded;
        }

        /// <summary>
        /// Returns the text of the key, or the key itself when there is none, so a missing text
        /// never stops a screen.
        /// </summary>
        public static string Get(string key)
        {
            if (key == null)
                return "";
            string text = texts[key] as string;
            return text ?? key;
        }
    }
}
