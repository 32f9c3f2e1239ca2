/*
 * An About window whose constructor fills its labels from built-in fields and builds the path of a
 * Description.xml file under the executable's folder. An XML reader can replace the description,
 * version and company fields from that file. When loading fails, the reader sets fixed fallback
 * values instead. ShowMe and the close button share a flag, so ShowMe skips Show while the window
 * is already displayed.
 */
namespace Dorveza.View {
	using System;
	using System.IO;
	using System.Windows.Forms;
	using System.Windows;
	using System.Windows.Controls;
	using System.Xml;
	using System.Windows.Input;
	

	public partial class AboutPage : Window {
		/// <summary>
		/// Static, so a version read from XML is shared by every instance.
		/// </summary>
		public static string Ver = "2.0.4";
		private bool isShowed;
		private string str_path = "";
		private string FileNameDescription = "";

		private string Description_str = "";
		private string Name_Product = "DALNEFEN TOOLS DIAG";
		private string Developped_By = "EXAMPLE ENGINEERING SAS";
		private string Adress_Company = "1 Example Street - Z.I\nEXAMPLE CITY 00000\nFRANCE";
		private string Contacts = "info@tools.example";
		private string Web_Site = "www.tools.example";
		public AboutPage() {
			InitializeComponent();
			str_path = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
			// For an executable in C:\App this gives C:\App\localisation\Description.xml.
			FileNameDescription = str_path + "\\localisation\\Description.xml";

			lbl_ProductName.Content = Name_Product;
			lbl_Adress.Content = Adress_Company;
			lbl_Contact.Content = Contacts;
			lbl_Web.Content = Web_Site;
			lbl_veriosn.Content = Ver;

		}

		private void lectureFichierXML(string fichier) {
			bool Errno = false;
			XmlDocument doc = new XmlDocument();
			// A null resolver keeps Load from fetching external resources such as DTDs.
			doc.XmlResolver = null;
			try {
				doc.Load(fichier);
				Errno = false;
				
			} catch (System.Exception) {
				Errno = true;
			}

			if (!Errno) {
				XmlNodeList nl1 = doc.GetElementsByTagName("Comment");
				// Exactly one Comment element is required; zero or several leave every field
				// unchanged.
				if (nl1.Count == 1) {
					XmlNodeList textListA = doc.GetElementsByTagName("Text");
					if (textListA.Count > 0) {
						Description_str = textListA[0].InnerText;
					}
					Ver = lookingHeaderXML(doc, "Version", Ver); 
					Developped_By = lookingHeaderXML(doc, "Developped_By", Developped_By); 
					Adress_Company = lookingHeaderXML(doc, "Adress_Company", Adress_Company);
					Contacts = lookingHeaderXML(doc, "Contacts", Contacts);
					Web_Site = lookingHeaderXML(doc, "Web_Site", Web_Site);
					
				}
			} else {
				Description_str = "No description";
				Name_Product = "Mironix app";
				Ver = "1.9.0";
				Developped_By = @"  Example Engineering";
				Adress_Company = @"  1 , example street example city 00000";
				Contacts = @"00 00 00 00 00";
				Web_Site = @" http://www.engineering.example";
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {

		}

		public void ShowMe() {
			if (!this.isShowed) {
				this.Show();
				this.isShowed = true;
			}
		}

		private void Button_Click(object sender, RoutedEventArgs e) {
			this.Hide();
			this.isShowed = false;
		}

		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			this.DragMove();
		}

		private string lookingHeaderXML(XmlDocument doc, string TagName, string DefaultStr) {
			XmlNodeList nl;
			try {

				nl = doc.GetElementsByTagName(TagName);
			} catch (System.Exception) {
				return DefaultStr;
			}

			string retour = "";
			try {
				// Only the first matching element is read; a missing tag or a missing Header
				// attribute throws here, so the default comes back.
				retour = nl[0].Attributes.GetNamedItem("Header").Value;
			} catch (System.Exception) {
				return DefaultStr;
			}

			return retour;
		}
	}
}
