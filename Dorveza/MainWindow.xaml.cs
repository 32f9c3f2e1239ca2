/*
 * Runs the main ribbon window. The constructor builds the named controls, fetches the shared
 * "Langue" and "Metier" resources, styles the buttons and puts one Mypage instance into frame1.
 * Each navigation handler points that page's tabControl at a fixed tab index, then repaints all
 * seven navigation buttons so that only the clicked one has the active brush. Each language
 * handler sends one index to both Mypage.updateLanguage and the LoadLanguage resource, then
 * highlights itself among the nine language buttons. A thread-pool timer can be started and
 * stopped, and closing the window closes the About page and has the Job resource release its
 * resources.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Threading;
using Dorveza.View;
using System.Windows.Media;
using System.Windows.Media.Animation;

using System.Windows.Media.Imaging;
using AlriRen;

namespace Dorveza
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        public string fileXlm = "";

        //tableau référençant les boutons sur le ruban
        System.Windows.Controls.Ribbon.RibbonButton[] Ri_Bout = new
            System.Windows.Controls.Ribbon.RibbonButton[10];

        /// <summary>
        /// Looked up again from the "Metier" resource in the constructor, in the maintenance
        /// handler and on close, so each of those points uses the instance the lookup returns at
        /// that moment.
        /// </summary>
        public Job obj_Job;
       

        /// <summary>
        /// One page instance lives as long as the window. frame1 shows it, and the navigation
        /// handlers only change its tabControl.SelectedIndex, so the page and its tabs are kept
        /// between clicks instead of being rebuilt.
        /// </summary>
        Mypage tabPage = new Mypage();
        /// <summary>
        /// Created once along with the window. Each About click calls ShowMe on this same instance,
        /// and RibbonWindow_Closed closes it.
        /// </summary>
        AboutPage About = new AboutPage();

        /// <summary>
        /// Declared here but not read or written by any code in this class.
        /// </summary>
        private ushort u16CntRibBout;
        /// <summary>
        /// The same two brush instances are shared by every button: ColorActive marks the selected
        /// navigation or language button.
        /// </summary>
        SolidColorBrush ColorActive = new SolidColorBrush(Colors.LightBlue);
        /// <summary>
        /// Built with the parameterless constructor, so its Color is the default Color value, which
        /// has all channels at zero and is fully transparent.
        /// </summary>
        SolidColorBrush ColorInactive = new SolidColorBrush();
        /// <summary>
        /// A radius of 10 on all four corners. The constructor assigns it to the seven navigation
        /// buttons and to the Fr, En, Es, Ara and Gr language buttons.
        /// </summary>
        CornerRadius corner = new CornerRadius(10, 10, 10, 10);
        /// <summary>
        /// The "Langue" resource. Each language handler calls changeLanguage on it with the same
        /// index it gives tabPage.
        /// </summary>
        public LoadLanguage ref_langue;

        public MainWindow()
        {
            

            // This call must come first, because it creates every named element used below
            // (ButtonBoot, logo, logo2, frame1, the buttons), and those are null until it runs.
            InitializeComponent();

            //Icone et titre dans le ruban
            ButtonBoot.Visibility = Visibility.Visible;
            // ButtonParam starts hidden, and ButtonTestBENCH is hidden further down. Their click
            // handlers still select tabs 1 and 7 if they are ever raised.
            ButtonParam.Visibility = Visibility.Hidden;

              // The version text comes from the static AboutPage.Ver, so the title is fixed when
              // the window is built.
              this.Title = "CTDIAG." + AboutPage.Ver + "_Client";

             // A single BitmapImage serves as the Source of both logo and logo2. The relative URI
             // is resolved against the application's base.
             BitmapImage bimgLogo = new BitmapImage(new Uri("Images/Dalnefen_small.png", UriKind.RelativeOrAbsolute));
             logo.Source = bimgLogo;
             logo2.Source = bimgLogo;

             // Read after InitializeComponent, so these hold the sizes set in XAML. If XAML leaves
             // Width or Height unset, the value is NaN.
             MyWidth = this.Width;
             MyHeight = this.Height;

            //Chargement de la classLangue
            ref_langue = (LoadLanguage)FindResource("Langue");
             // FindResource throws if the "Metier" key cannot be found, and the explicit cast
             // throws if the resource is not a Job. Either failure stops construction.
             obj_Job = (Job)FindResource("Metier");

            

            //Chargement d'une page par defaut
            frame1.Content = tabPage;

            //Initialisation de la couleur des Boutons principaux
            ButtonAnalyse.Background = ColorActive;
            // Matches the startup state: tab 0 is the default, so only ButtonAnalyse starts with
            // the active brush.
            ButtonClient.Background = ColorInactive;
            ButtonParam.Background = ColorInactive;
            ButtonMaintence.Background = ColorInactive;
            ButtonBoot.Background = ColorInactive;
            Buttonbluetooth.Background = ColorInactive;
            ButtonTestBENCH.Background = ColorInactive;

            ButtonTestBENCH.Visibility = Visibility.Hidden;
            //mise en beauté des bords de bouton
            ButtonAnalyse.CornerRadius = corner;
            ButtonClient.CornerRadius = corner;
            ButtonParam.CornerRadius = corner;
            ButtonMaintence.CornerRadius = corner;
            ButtonBoot.CornerRadius = corner;
            Buttonbluetooth.CornerRadius = corner;
            ButtonTestBENCH.CornerRadius = corner;
            ButtonFr.CornerRadius = corner;
            ButtonEn.CornerRadius = corner;
            ButtonEs.CornerRadius = corner;
            ButtonAra.CornerRadius = corner;
            ButtonGr.CornerRadius = corner;
            //attribution des bouton aux boutons du tableaun on commance à 0
            Ri_Bout[0] = ButtonParam;
            Ri_Bout[1] = ButtonParam;
            Ri_Bout[2] = ButtonParam;
            Ri_Bout[3] = ButtonParam;

            Ri_Bout[4] = ButtonAnalyse;

            Ri_Bout[5] = ButtonMaintence;
            Ri_Bout[6] = ButtonClient;

            Ri_Bout[7] = ButtonParam;
            
            
            
        }


        /// <summary>
        /// Every navigation handler calls this first, passing the clicked button as sender, before
        /// it switches tabs.
        /// </summary>
        private void BootLockUnlock(object sender)
        {
            
        }
        

        //réaction lorqsue l'utilisateur clique sur un menu
        
        private void ButtonAnalyse_Click_1(object sender, RoutedEventArgs e)
        {
            BootLockUnlock(sender);

            // The tab indices used by the handlers are Analyse 0, Param 1, Maintence 2 or 5,
            // Client 3, Boot 4, Bluetooth 6 and TestBENCH 7. They depend on the order of tabs in
            // Mypage's tabControl, so reordering those tabs changes what each button shows.
            tabPage.tabControl.SelectedIndex = 0;
            ButtonAnalyse.Background = ColorActive;
            ButtonClient.Background = ColorInactive;
            ButtonParam.Background = ColorInactive;
            ButtonMaintence.Background = ColorInactive;
            ButtonBoot.Background = ColorInactive;
            Buttonbluetooth.Background = ColorInactive;
            ButtonTestBENCH.Background = ColorInactive;
           
        }


        //lorsuqe l'utilisateur clique sur config
        private void ButtonParam_Click(object sender, RoutedEventArgs e)
        {
            BootLockUnlock(sender);

            tabPage.tabControl.SelectedIndex = 1;
            ButtonAnalyse.Background = ColorInactive;
            ButtonClient.Background = ColorInactive;
            ButtonParam.Background = ColorActive;
            ButtonMaintence.Background = ColorInactive;
            ButtonBoot.Background = ColorInactive;
            Buttonbluetooth.Background = ColorInactive;
            ButtonTestBENCH.Background = ColorInactive;
        }

        //lorsque l'utilisateur clique sur maintence
        private void ButtonMaintence_Click(object sender, RoutedEventArgs e)
        {
            BootLockUnlock(sender);

            // The Job is taken from tabPage's resource lookup at click time, so IsHTABoard is read
            // fresh on every click. For example, if IsHTABoard is true the handler selects tab 5;
            // otherwise it selects tab 2.
            obj_Job = (Job)tabPage.FindResource("Metier");
             if (obj_Job.IsHTABoard)
             {
                 tabPage.tabControl.SelectedIndex = 5;
             }
             else
             {
                 tabPage.tabControl.SelectedIndex = 2;
             }
            
            
            ButtonAnalyse.Background = ColorInactive;
            ButtonClient.Background = ColorInactive;
            ButtonParam.Background = ColorInactive;
            ButtonMaintence.Background = ColorActive;
            ButtonBoot.Background = ColorInactive;
            Buttonbluetooth.Background = ColorInactive;
            ButtonTestBENCH.Background = ColorInactive;
        }
        //lorsque l'utilisateur clique sur client
        private void ButtonClient_Click(object sender, RoutedEventArgs e)
        {
            BootLockUnlock(sender);


            tabPage.tabControl.SelectedIndex = 3;
            ButtonAnalyse.Background = ColorInactive;
            ButtonClient.Background = ColorActive;
            ButtonParam.Background = ColorInactive;
            ButtonMaintence.Background = ColorInactive;
            ButtonBoot.Background = ColorInactive;
            Buttonbluetooth.Background = ColorInactive;
            ButtonTestBENCH.Background = ColorInactive;
        }
        //lorsque l'utilisateur clique sur boot
        private void ButtonBoot_Click(object sender, RoutedEventArgs e)
        {
            BootLockUnlock(sender);

            tabPage.tabControl.SelectedIndex = 4;
            ButtonAnalyse.Background = ColorInactive;
            ButtonClient.Background = ColorInactive;
            ButtonParam.Background = ColorInactive;
            ButtonMaintence.Background = ColorInactive;
            ButtonBoot.Background = ColorActive;
            Buttonbluetooth.Background = ColorInactive;
            ButtonTestBENCH.Background = ColorInactive;
        }

        private void ButtonTestBENCH_Click(object sender, RoutedEventArgs e)
        {
            BootLockUnlock(sender);

            // Tab 7 is reached only through this handler, and the constructor hides its button.
            tabPage.tabControl.SelectedIndex = 7;
            ButtonAnalyse.Background = ColorInactive;
            ButtonClient.Background = ColorInactive;
            ButtonParam.Background = ColorInactive;
            ButtonMaintence.Background = ColorInactive;
            ButtonBoot.Background = ColorInactive;
            Buttonbluetooth.Background = ColorInactive;
            ButtonTestBENCH.Background = ColorActive;
        }

        private void ButtonBluetooth_Click(object sender, RoutedEventArgs e)
        {
            BootLockUnlock(sender);
           
            // Tab 6 belongs to this handler, and its button stays visible after construction.
            tabPage.tabControl.SelectedIndex = 6;
            ButtonAnalyse.Background = ColorInactive;
            ButtonClient.Background = ColorInactive;
            ButtonParam.Background = ColorInactive;
            ButtonMaintence.Background = ColorInactive;
            ButtonBoot.Background = ColorInactive;
            Buttonbluetooth.Background = ColorActive;
            ButtonTestBENCH.Background = ColorInactive;
        }

        private void ButtonAbout_Click(object sender, RoutedEventArgs e)
        {
            // Shows the AboutPage instance held in the About field rather than creating a new one,
            // so the page keeps its state between openings.
            About.ShowMe();
        }

         private void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
         {
             
         }

        #region Timer
        public void StartTimerButton()
        {
            

            // This is a System.Threading.Timer, so enableButton_Timer runs on a thread-pool
            // thread, first after 500 ms and then every 500 ms, with "tick" as its data argument.
            // Any UI work in that callback would have to go through the Dispatcher.
            tmr = new System.Threading.Timer(new System.Threading.TimerCallback(enableButton_Timer),
                "tick", 500, 500);
        }

         public void Stop_Timer()
        {
             // If StartTimerButton has never run, tmr is null and Dispose throws a
             // NullReferenceException. The catch absorbs it, so calling Stop_Timer before any
             // start leaves the window unaffected.
             try
             {
                 this.tmr.Dispose();
             }
             catch (Exception)
             {

                 
             }
        }

         private void enableButton_Timer(object data)
         {
             
         }
         #endregion


        
         private double MyWidth;
         private double MyHeight;
         /// <summary>
         /// Set only by StartTimerButton and released only by Stop_Timer.
         /// </summary>
         private Timer tmr;


         private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
         {
             
         }

         private void ButtonFr_Click(object sender, RoutedEventArgs e)
         {
             {
                 // The language index is decided by each handler, not by the button's position.
                 // The pairs are Fr 0, En 1, Ara 2, Gr 3, Es 4, It 5, Por 6, Nl 7 and Pol 8. The
                 // page is updated first and then the shared LoadLanguage, both with the same
                 // value.
                 tabPage.updateLanguage(0);
                 ref_langue.changeLanguage(0);

                 // As with the navigation buttons, every language button is repainted on each
                 // click, so exactly one of the nine has the active brush afterward.
                 ButtonFr.Background = ColorActive;
                 ButtonEn.Background = ColorInactive;
                 ButtonEs.Background = ColorInactive;
                 ButtonAra.Background = ColorInactive;
                 ButtonGr.Background = ColorInactive;
                 ButtonIt.Background = ColorInactive;
                 ButtonPor.Background = ColorInactive;
                 ButtonNl.Background = ColorInactive;
                 ButtonPol.Background = ColorInactive;
             }
         }

        private void ButtonEn_Click(object sender, RoutedEventArgs e)
        {
            {
                tabPage.updateLanguage(1);
                ref_langue.changeLanguage(1);

                ButtonFr.Background = ColorInactive;
                ButtonEn.Background = ColorActive;
                ButtonEs.Background = ColorInactive;
                ButtonAra.Background = ColorInactive;
                ButtonGr.Background = ColorInactive;
                ButtonIt.Background = ColorInactive;
                ButtonPor.Background = ColorInactive;
                ButtonNl.Background = ColorInactive;
                ButtonPol.Background = ColorInactive;
            }
        }

         private void ButtonGr_Click(object sender, RoutedEventArgs e)
        {
            {
                tabPage.updateLanguage(3);
                ref_langue.changeLanguage(3);
                
                ButtonFr.Background = ColorInactive;
                ButtonEn.Background = ColorInactive;
                ButtonEs.Background = ColorInactive;
                ButtonAra.Background = ColorInactive;
                ButtonGr.Background = ColorActive;
                ButtonIt.Background = ColorInactive;
                ButtonPor.Background = ColorInactive;
                ButtonNl.Background = ColorInactive;
                ButtonPol.Background = ColorInactive;
            }
        }

         private void ButtonEs_Click(object sender, RoutedEventArgs e)
         {
             {
                 tabPage.updateLanguage(4);
                 ref_langue.changeLanguage(4);

                 ButtonFr.Background = ColorInactive;
                 ButtonEn.Background = ColorInactive;
                 ButtonEs.Background = ColorActive;
                 ButtonAra.Background = ColorInactive;
                 ButtonGr.Background = ColorInactive;
                 ButtonIt.Background = ColorInactive;
                 ButtonPor.Background = ColorInactive;
                 ButtonNl.Background = ColorInactive;
                 ButtonPol.Background = ColorInactive;
             }
         }

        private void ButtonAra_Click(object sender, RoutedEventArgs e)
        {
            {
                // The index is 2, even though this handler comes after ButtonEs, whose index is 4.
                tabPage.updateLanguage(2);
                ref_langue.changeLanguage(2);


                ButtonFr.Background = ColorInactive;
                ButtonEn.Background = ColorInactive;
                ButtonEs.Background = ColorInactive;
                ButtonAra.Background = ColorActive;
                ButtonGr.Background = ColorInactive;
                ButtonIt.Background = ColorInactive;
                ButtonPor.Background = ColorInactive;
                ButtonNl.Background = ColorInactive;
                ButtonPol.Background = ColorInactive;
            }
        }

        private void ButtonIt_Click(object sender, RoutedEventArgs e)
        {
            {
                tabPage.updateLanguage(5);
                ref_langue.changeLanguage(5);

                ButtonFr.Background = ColorInactive;
                ButtonEn.Background = ColorInactive;
                ButtonEs.Background = ColorInactive;
                ButtonAra.Background = ColorInactive;
                ButtonGr.Background = ColorInactive;
                ButtonIt.Background = ColorActive;
                ButtonPor.Background = ColorInactive;
                ButtonNl.Background = ColorInactive;
                ButtonPol.Background = ColorInactive;
            }
        }

         private void ButtonPo_Click(object sender, RoutedEventArgs e)
        {
            {

                // This handler is named ButtonPo_Click but repaints ButtonPor as the active
                // language button.
                tabPage.updateLanguage(6);
                ref_langue.changeLanguage(6);

                ButtonFr.Background = ColorInactive;
                ButtonEn.Background = ColorInactive;
                ButtonEs.Background = ColorInactive;
                ButtonAra.Background = ColorInactive;
                ButtonGr.Background = ColorInactive;
                ButtonIt.Background = ColorInactive;
                ButtonPor.Background = ColorActive;
                ButtonNl.Background = ColorInactive;
                ButtonPol.Background = ColorInactive;
            }
        }

        private void ButtonNl_Click(object sender, RoutedEventArgs e)
        {
            {

                tabPage.updateLanguage(7);
                ref_langue.changeLanguage(7);

                ButtonFr.Background = ColorInactive;
                ButtonEn.Background = ColorInactive;
                ButtonEs.Background = ColorInactive;
                ButtonAra.Background = ColorInactive;
                ButtonGr.Background = ColorInactive;
                ButtonIt.Background = ColorInactive;
                ButtonPor.Background = ColorInactive;
                ButtonNl.Background = ColorActive;
                ButtonPol.Background = ColorInactive;
            }
        }

        private void ButtonPol_Click(object sender, RoutedEventArgs e)
        {
            {

                tabPage.updateLanguage(8);
                ref_langue.changeLanguage(8);

                ButtonFr.Background = ColorInactive;
                ButtonEn.Background = ColorInactive;
                ButtonEs.Background = ColorInactive;
                ButtonAra.Background = ColorInactive;
                ButtonGr.Background = ColorInactive;
                ButtonIt.Background = ColorInactive;
                ButtonPor.Background = ColorInactive;
                ButtonNl.Background = ColorInactive;
                ButtonPol.Background = ColorActive;
            }
        }

        private void RibbonWindow_Closed(object sender, EventArgs e)
        {
            
            // Closes the single About instance that ShowMe has been reusing.
            About.Close();
            // The Job is looked up again rather than taken from the obj_Job field. The code reads
            // "Metier" from this window's own resources here, while the maintenance handler reads
            // it from tabPage.
            obj_Job = (Job)FindResource("Metier");

            if(obj_Job != null)
            {
                // Job.DisposeRessource is called only when the lookup returns a non-null instance.
                obj_Job.DisposeRessource();
            }

        }
   }
}
