/*
 * Tests that LoadLanguage.changeLanguage writes the chosen id into language.xml next to the
 * executable and loads the matching labels. The checks cover German (3), French (0), and id 8 with
 * Language_Pol.xml renamed away, where the new id is still written but the labels keep the
 * previous French values.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml;
using AlriRen;
using Xunit;

namespace Dorveza.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// Reloads the index from disk on each call, so the asserts check what changeLanguage saved
        /// rather than in-memory state; a missing SelectedLanguage element throws here.
        /// </summary>
        static string SelectedId(string index)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(index);
            return doc.DocumentElement["SelectedLanguage"].GetAttribute("Id");
        }

        [Fact]
        public void ChangeLanguage_RewritesTheIndex_AndTheRibbonLabelsFollow_UnlessTheFileIsMissing()
        {
            string folder = Path.GetDirectoryName(Application.ExecutablePath);
            string index = Path.Combine(folder, "language.xml");
            string polish = Path.Combine(folder, "Language_Pol.xml");
            LoadLanguage langue = new LoadLanguage();

            // As ButtonGr_Click, then ButtonFr_Click.
            langue.changeLanguage(3);
            Assert.Equal("3", SelectedId(index));
            Assert.Equal("Allgemein", langue.Main_General);
            Assert.Equal("Niederländisch", langue.Main_LanguageNl);
            langue.changeLanguage(0);
            Assert.Equal("0", SelectedId(index));
            Assert.Equal("Général", langue.Main_General);
            Assert.Equal("Affichage", langue.Main_Analyse);
            Assert.Equal(9, langue.Language_InfoList.Count);

            // File.Move throws if a leftover ".away" file from an aborted run already exists; the
            // finally block restores the name so later runs find the file.
            File.Move(polish, polish + ".away");
            try
            {
                langue.changeLanguage(8);
                Assert.Equal("8", SelectedId(index));
                Assert.Equal("Général", langue.Main_General);
            }
            finally
            {
                File.Move(polish + ".away", polish);
            }
        }
    }
}
