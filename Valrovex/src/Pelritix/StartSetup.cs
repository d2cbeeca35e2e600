/*
 * Runs a paged setup wizard for the seller's store. On load it picks a starting step from the
 * seller's account email and StoreValid flags, and LoadNextStep reads that step's "P<n>" section
 * of Store/Setup.ini to show either an RTF text or a splash image, plus an optional action button.
 * A page's action shows a login panel or a row of header buttons, and each header button swaps one
 * panel (_bottomControl) into row 1 of tableLayoutPanel1. The action button sends that panel's
 * values to the server through wrt, and on success updates the seller, sets a StepStoreValid flag,
 * grants credits once and saves. When a click brings StoreValid up to ALL, the form shows the
 * completion page and records a journey score.
 */
using log4net;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Collections.Generic;


namespace Valrovex.Pelritix
{
	public partial class StartSetup : CustomFontBaseForm
	{
		static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private MCMain _mcMain;
		private IniWrapper _iniWrapper;
		private string _lngCode;
		/// <summary>
		/// The single panel shown in row 1 of tableLayoutPanel1. The form owns it and removes and
		/// disposes it before another panel replaces it.
		/// </summary>
		private Control _bottomControl;
		private kFaButton _curFaButton; // Header Button clicked
		/// <summary>
		/// Incremented before the page name is built, so the value held is one less than the page
		/// about to load: 0 loads P1, 3 loads P4, 9 loads P10.
		/// </summary>
		private int _setupStep;

		private string _action;  // setup,seller,Email
		private string _storeFolder;
		private WebRealTime wrt;

		public StartSetup(MCMain mcMain)
		{
			_mcMain = mcMain;
			// Control texts are set only after InitializeComponent, so that every designer control
			// already exists when SetControlsText walks the form.
			InitializeComponent();
			LanguageManager.Instance.SetControlsText(this);
			wrt = _mcMain.wrt;
		}

		private void StartSetup_Load(object sender, EventArgs e)
		{
			_storeFolder = Path.Combine(_mcMain.km.AppDataFolder, "Store");
			string path = Path.Combine(_storeFolder, "Setup.ini");

			// A missing file is logged and reported to the user, but loading goes on and the
			// IniWrapper is still created on that path.
			if (!File.Exists(path))
			{
				string err = "Unable to access file " + path;
				log.Error(err);
				ValrovexUIHelper.ContactSupport(err);
			}

			_iniWrapper = new IniWrapper("MCSetup", path);
			_lngCode = ValrovexMain.Language;

			// The start step comes from the seller state. With no account email the wizard starts
			// at P1. With an email but not every StoreValid bit present it starts at P4. With all
			// bits present it starts at P10, and the eBay button is shown.
			if (string.IsNullOrEmpty(_mcMain.seller.AccountEmail))
			{
				// guest, not connected
				_setupStep = 0;

			}
			else if (!_mcMain.seller.StoreValid.HasFlag(StepStoreValid.ALL))
			{
				// All but logged
				_setupStep = 3;
			}
			else {
				_setupStep = 9;
			}

			LoadNextStep();
		}

		private void LoadNextStep()
		{
			bool loadSpecificProcess = false;
			switch (_setupStep)
			{
				case 0: // Init page login
				case 1:
				case 2:
					loadSpecificProcess = true;
					break;
				// Step 9 relies on MdiParent being a KMainForm, because ShowScanIcon is called on
				// the cast result.
				case 9:
					kFabEbay.Visible = true;
					kFabEbay.FaText = _mcMain.KE.Active ? "\uf058" : ""; // circle check mark
					(MdiParent as KMainForm).ShowScanIcon();
					loadSpecificProcess = true;
					break;
				case 10: // last page
					loadSpecificProcess = true;
					break;
				default:
					loadSpecificProcess = true;
					break;
			}

			if (!loadSpecificProcess) {
				return;
			}

			// The previous page's panel is removed from the layout and disposed before the step
			// advances, so each page starts with an empty row 1.
			if (_bottomControl != null)
			{
				this.tableLayoutPanel1.Controls.Remove(_bottomControl);
				_bottomControl.Dispose();
				_bottomControl = null;
			}
			_setupStep++;

			// Image.FromFile keeps its source file open until the image is disposed, so the
			// previous splash is released before a new one is loaded.
			if (picSplash.Image != null)
			{
				picSplash.Image.Dispose();
				picSplash.Image = null;
			}
			// Keys are suffixed with the current language code. For example, with _setupStep at 3
			// this reads rtf<lng>, jpg<lng>, btn<lng> and action from section P4.
			string pageName = "P" + _setupStep;
			string rtfName = _iniWrapper.Read(pageName, "rtf" + _lngCode, "");
			string jpgName = _iniWrapper.Read(pageName, "jpg" + _lngCode, "");
			if (string.IsNullOrEmpty(rtfName) && string.IsNullOrEmpty(jpgName)) {
				// Bad Store/Setup.ini file -> unable to access file ?
				string err = "Bad Store/Setup.ini file";
				log.Error(err);
				ValrovexUIHelper.ContactSupport(err);
			}
			else
			{
				_action = _iniWrapper.Read(pageName, "action", "");
				string s = _iniWrapper.Read(pageName, "btn" + _lngCode, "");
				if (string.IsNullOrEmpty(s))
				{
					kFaButAction.Visible = false;
				}
				else
				{
					kFaButAction.Visible = true;
					kFaButAction.Text = _iniWrapper.Read(pageName, "btn" + _lngCode, "");
				}

				// When a page has both entries, the RTF wins: the text layout is shown and the
				// splash stays hidden.
				if (!string.IsNullOrEmpty(rtfName))
				{
					if (!File.Exists(Path.Combine(_storeFolder, rtfName)))
					{
						string err = "Unable to access file " + rtfName;
						log.Error(err);
						ValrovexUIHelper.ContactSupport(err);
					}
					tableLayoutPanel1.Visible = true;
					richTextBox1.LoadFile(Path.Combine(_storeFolder, rtfName));
					picSplash.Visible = false;
				}
				else
				{
					tableLayoutPanel1.Visible = false;
					picSplash.Visible = true;
					picSplash.Image = Image.FromFile(Path.Combine(_storeFolder, jpgName));
				}
			}
			// "Email" adds the login panel, while "StoreSetup" and "Seller" both show the header
			// buttons and leave row 1 empty until one of them is clicked.
			switch (_action)
			{
				case "Email":
					PrepareLogin();
					break;
				case "StoreSetup":
					StoreSetup();
					break;
				case "Seller":
					StoreSetup();
					break;
				default:
					break;
			}

			// A panel added by the action is localized and docked to fill its cell only after it
			// has been registered through SetBottomControl.
			if (_bottomControl != null)
			{
				LanguageManager.Instance.SetControlsText(_bottomControl);
				_bottomControl.Dock = DockStyle.Fill;
			}
		}

		/// <summary>
		/// Puts every header button in the unselected look (silver background, white text) and
		/// check-marks each step whose StoreValid flag is already set. The Returns button starts
		/// disabled in the designer and becomes usable only once the PAYPAL flag is present.
		/// </summary>
		private void StoreSetup()
		{
			picBigLogo.Visible = false;
			lbTools.Visible = true;
			kFabAutoAnswers.Visible = kFabPayments.Visible = kFabEbay.Visible = kFabReturns.Visible = kFabShipping.Visible = kFabStoreDetails.Visible = kFabStoreName.Visible = true;

			kFabStoreDetails.BackColor = kFabStoreName.BackColor = kFabShipping.BackColor = kFabReturns.BackColor = kFabEbay.BackColor = kFabPayments.BackColor = kFabAutoAnswers.BackColor = Color.Silver;
			kFabStoreDetails.ForeColor = kFabStoreName.ForeColor = kFabShipping.ForeColor = kFabReturns.ForeColor = kFabEbay.ForeColor = kFabPayments.ForeColor = kFabAutoAnswers.ForeColor = Color.White;
			if (_mcMain.seller.StoreValid.HasFlag(StepStoreValid.AUTOANSWER))
			{
				kFabAutoAnswers.FaText = "\uf058"; // circle check mark
			}
			if (_mcMain.seller.StoreValid.HasFlag(StepStoreValid.PAYPAL))
			{
				kFabPayments.FaText = "\uf058"; // circle check mark
				kFabReturns.Enabled = true;

			}
			if (_mcMain.seller.StoreValid.HasFlag(StepStoreValid.RETURN))
			{
				kFabReturns.FaText = "\uf058"; // circle check mark
			}
			if (_mcMain.seller.StoreValid.HasFlag(StepStoreValid.SHIPPING))
			{
				kFabShipping.FaText = "\uf058"; // circle check mark
			}
			if (_mcMain.seller.StoreValid.HasFlag(StepStoreValid.STOREDET)) {
				kFabStoreDetails.FaText = "\uf058"; // circle check mark
			}
			if (_mcMain.seller.StoreValid.HasFlag(StepStoreValid.STORENAME))
			{
				kFabStoreName.FaText = "\uf058"; // circle check mark
			}

			new AideHtml(PageType.KRONOAPP, "evvavia-six-step-setup");
		}

		/// <summary>
		/// Registers sc as the current panel. The old panel is disposed only when it is a different
		/// control, so registering the same panel twice keeps it alive.
		/// </summary>
		private void SetBottomControl(Control sc)
		{
			if (_bottomControl != null && _bottomControl != sc)
			{
				this.tableLayoutPanel1.Controls.Remove(_bottomControl);
				_bottomControl.Dispose();
				_bottomControl = null;
			}
			_bottomControl = sc;
			// The eBay panel reports its result through its Autorized event, so the form's own
			// action button is hidden while it is shown.
			if (sc != null && sc is EbayStore)
			{
				kFaButAction.Visible = false;
			}
		}

		/// <summary>
		/// Each Prepare method loads an explanatory RTF named by a prefix plus the language code,
		/// builds a panel from the seller's current data and places it in row 1. Payments, Returns
		/// and StoreDetails enlarge that row to 300, and the others keep the 200 set in
		/// kFabStore_Click.
		/// </summary>
		private void PreparePaypal()
		{
			richTextBox1.LoadFile(Path.Combine(_storeFolder, "StorePayments" + _lngCode + ".rtf"));

			Payments sc = new Payments(_mcMain.seller);

			tableLayoutPanel1.Controls.Add(sc);
			tableLayoutPanel1.SetRow(sc, 1);
			tableLayoutPanel1.RowStyles[1].Height = 300;
			SetBottomControl(sc);
		}

		private void PrepareAutoAnswer()
		{
			richTextBox1.LoadFile(Path.Combine(_storeFolder, "StoreAutoAnswer" + _lngCode + ".rtf"));

			AcceptDecline sc = new AcceptDecline(_mcMain.seller.AARules);
			sc.UseAutoRules = _mcMain.seller.UseAutoAnswers;

			tableLayoutPanel1.Controls.Add(sc);
			tableLayoutPanel1.SetRow(sc, 1);
			SetBottomControl(sc);
		}
		private void PrepareShipping()
		{
			richTextBox1.LoadFile(Path.Combine(_storeFolder, "StoreShip" + _lngCode + ".rtf"));
			ShippingCost sc = new ShippingCost(_mcMain.seller);

			tableLayoutPanel1.Controls.Add(sc);
			tableLayoutPanel1.SetRow(sc, 1);
			SetBottomControl(sc);
		}

		private void PrepareReturns()
		{
			richTextBox1.LoadFile(Path.Combine(_storeFolder, "StoreReturn" + _lngCode + ".rtf"));
			Returns sc = new Returns(_mcMain.seller);

			tableLayoutPanel1.Controls.Add(sc);
			tableLayoutPanel1.SetRow(sc, 1);
			tableLayoutPanel1.RowStyles[1].Height = 300;
			SetBottomControl(sc);
		}

		/// <summary>
		/// A store without a name gets the plain introduction text. A named store gets a template
		/// whose #StoreName# and #StoreUrl# markers are replaced, with the URL built by appending
		/// seller.StoreUrl to StoresRootUrl.
		/// </summary>
		private void PrepareStoreName()
		{
			if (string.IsNullOrEmpty(_mcMain.seller.StoreName))
			{
				richTextBox1.LoadFile(Path.Combine(_storeFolder, "StoreNameInit" + _lngCode + ".rtf"));
			}
			else {
				string s = File.ReadAllText(Path.Combine(_storeFolder, "StoreNameDone" + _lngCode + ".rtf"), Encoding.ASCII);
				s = s.Replace("#StoreName#", _mcMain.seller.StoreName);
				s = s.Replace("#StoreUrl#", ValrovexMain.StoresRootUrl + _mcMain.seller.StoreUrl);
				richTextBox1.Rtf = s;
			}
			StoreName sc = new StoreName( _mcMain.seller.StoreName);
			sc.StoreAbout = _mcMain.seller.StoreAbout;
			tableLayoutPanel1.Controls.Add(sc);
			tableLayoutPanel1.SetRow(sc, 1);
			SetBottomControl(sc);
		}

		private void PrepareStoreDetails()
		{
			richTextBox1.LoadFile(Path.Combine(_storeFolder, "StoreDet" + _lngCode + ".rtf"));
			StoreDetails sc = new StoreDetails(Path.Combine(_mcMain.km.AppDataFolder, "banners"), _mcMain.seller.StoreBanner);

			tableLayoutPanel1.Controls.Add(sc);
			tableLayoutPanel1.SetRow(sc, 1);
			tableLayoutPanel1.RowStyles[1].Height = 300;
			SetBottomControl(sc);
		}

		private void PrepareLogin()
		{
			Login sc = new Login();
			sc.Account = _mcMain.seller.AccountEmail;

			tableLayoutPanel1.Controls.Add(sc);
			tableLayoutPanel1.SetRow(sc, 1);
			SetBottomControl(sc);
		}

		/// <summary>
		/// This is an async void event handler. The button stays disabled across the awaits, so a
		/// second click cannot start another validation while the first is still running.
		/// </summary>
		private async void kFaButton1_Click(object sender, EventArgs e)
		{
			kFaButAction.Enabled = false;
			int journeyScore = 20; // For eMail validation
			if (_action == "StoreSetup" || _action == "Seller")
			{
				// The snapshot is taken so that the completion block runs only on the click that
				// actually changes StoreValid, not on later clicks once the store is already
				// complete.
				StepStoreValid previousSSV = _mcMain.seller.StoreValid;
				// "kFabStoreName","kFabStoreDetails","kFabReturns","kFabShipping","kFabAutoAnswers","kFabPayments"
				switch (_curFaButton.Name)
				{
					case "kFabStoreName":
						if (await ValidateStoreName())
						{
							string s = File.ReadAllText(Path.Combine(_storeFolder, "StoreNameOk" + _lngCode + ".rtf"), Encoding.ASCII);
							s = s.Replace("#StoreName#", _mcMain.seller.StoreName);
							s = s.Replace("#StoreUrl#", ValrovexMain.StoresRootUrl + _mcMain.seller.StoreUrl);
							richTextBox1.Rtf = s;
							kFabStoreName.FaText = "\uf058"; // circle check mark
							_mcMain.seller.SaveStoreInfos();
						}
						break;
					case "kFabStoreDetails":
						if (await ValidateStoreDetails())
						{
							kFabStoreDetails.FaText = "\uf058"; // circle check mark
							_mcMain.seller.SaveStoreInfos();
						}
						break;
					case "kFabShipping":
						if (await ValidateStoreShipping())
						{
							kFabShipping.FaText = "\uf058"; // circle check mark
							_mcMain.seller.SaveStoreInfos();
						}
						break;
					case "kFabPayments":
						if (await ValidateStorePayments())
						{
							kFabPayments.FaText = "\uf058"; // circle check mark
							kFabReturns.Enabled = true;
							_mcMain.seller.SaveStoreInfos();
						}
						break;
					case "kFabAutoAnswers":
						if (await ValidateAutoAnswers())
						{
							kFabAutoAnswers.FaText = "\uf058"; // circle check mark
							_mcMain.seller.SaveStoreInfos();
						}
						break;
					case "kFabReturns":
						if (await ValidateReturns())
						{
							kFabReturns.FaText = "\uf058"; // circle check mark
							_mcMain.seller.SaveStoreInfos();
						}
						break;
				}

				// HasFlag(ALL) is true only when every bit of ALL is set. Completion removes the
				// panel, sends journey score 40 without awaiting it and stores 40 under KrcScore
				// in the app ini.
				if (previousSSV != _mcMain.seller.StoreValid && _mcMain.seller.StoreValid.HasFlag(StepStoreValid.ALL))
				{
					(MdiParent as KMainForm).ShowSalesIcons();
					richTextBox1.LoadFile(Path.Combine(_storeFolder, "StoreDone" + _lngCode + ".rtf"));
					kFaButAction.Visible = false;
					tableLayoutPanel1.Controls.Remove(_bottomControl);
					_bottomControl.Dispose();
					_bottomControl = null;
					// Add KrcScore>=40
					journeyScore = 40;
					var attrs = new Dictionary<string, string>();
					attrs.Add("KRC_JOURNEY_SCORE", journeyScore.ToString());
					attrs.Add("KRC_JOURNEY_DATE_UPDATED", DateTime.Now.ToString("yyyy-MM-dd"));
					Task.Run(() => _mcMain.seller.apiCallService.UpdateContactAttributesAsync(_mcMain.seller.AccountEmail, attrs));
					_mcMain.km.Ini.Write(ResNames.I_SETUP, "KrcScore", journeyScore.ToString());
					_mcMain.km.Ini.Save();
				}
			}
			else if (_action == "Email")
			{
				// The email step writes score 20 only if the stored KrcScore is below 20, so a
				// seller already at 40 is never lowered; an accepted login always goes on.
				if (await ValidateLogin()) // Email validation
				{
					// A missing KrcScore reads as 0, which counts as below 20, so a first login
					// writes the score.
					if (_mcMain.km.Ini.ReadInt(ResNames.I_SETUP, "KrcScore", 0) < journeyScore)
					{
						var attrs = new Dictionary<string, string>();
						attrs.Add("KRC_JOURNEY_SCORE", "20");
						attrs.Add("KRC_JOURNEY_DATE_UPDATED", DateTime.Now.ToString("yyyy-MM-dd"));
						Task.Run(() => _mcMain.seller.apiCallService.UpdateContactAttributesAsync(_mcMain.seller.AccountEmail, attrs));
						_mcMain.km.Ini.Write(ResNames.I_SETUP, "KrcScore", journeyScore.ToString());
						_mcMain.km.Ini.Save();
					}
					LoadNextStep();
				}
			}
			else
			{
				LoadNextStep();
			}
			kFaButAction.Enabled = true;
		}

		private void SaveStoreInfos()
		{
			try
			{
				_mcMain.seller.SaveStoreInfos();
			}
			catch (Exception err)
			{
				log.Error("SaveStoreInfos", err);
				ValrovexUIHelper.MsgBoxError(LanguageManager.Instance.GetAppText("ErrSave") + Environment.NewLine + err.Message);
			}
		}


		private void kFabStore_Click(object sender, EventArgs e)
		{
			kFaButAction.Text = LanguageManager.Instance.GetCommonText("Validate");
			kFaButAction.Visible = true;
			lbError.Visible = false;
			if (_bottomControl != null)
			{
				this.tableLayoutPanel1.Controls.Remove(_bottomControl);
				_bottomControl.Dispose();
				_bottomControl = null;
			}
			if (_curFaButton != null)
			{
				_curFaButton.BackColor = Color.Silver;
				_curFaButton.ForeColor = Color.White;
			}
			// The sender is the chosen header button; its Name picks the panel below.
			_curFaButton = sender as kFaButton;
			_curFaButton.BackColor = Color.White;
			_curFaButton.ForeColor = Color.Black;
			tableLayoutPanel1.RowStyles[1].Height = 200;
			switch (_curFaButton.Name)
			{
				case "kFabStoreName":
					PrepareStoreName();
					break;
				case "kFabStoreDetails":
					PrepareStoreDetails();
					break;
				case "kFabShipping":
					PrepareShipping();
					break;
				case "kFabPayments":
					PreparePaypal();
					break;
				case "kFabAutoAnswers":
					PrepareAutoAnswer();
					break;
				case "kFabReturns":
					PrepareReturns();
					break;
			}

			if (_bottomControl != null)
			{
				LanguageManager.Instance.SetControlsText(_bottomControl);
				_bottomControl.Dock = DockStyle.Fill;
			}
		}


		/// <summary>
		/// Sends the account and password to the server. On success the credentials are stored on
		/// the seller and saved, and on failure the server's last error is shown after "Bad Login:
		/// ".
		/// </summary>
		private async Task<bool> ValidateLogin()
		{
			Login login = _bottomControl as Login;

			bool bOk = false;
			lbError.Text = "Validating...";
			lbError.Visible = true;
			bOk = await wrt.ConnectToWebServer(login.Account, login.Password, _mcMain.seller);
			if (!bOk)
			{
				lbError.Text = "Bad Login: " + wrt.GetLastError;
			}
			else
			{
				_mcMain.seller.AccountEmail = login.Account;
				_mcMain.seller.AccountPassword = login.Password;
				_mcMain.seller.SaveStoreInfos();
			}
			lbError.Visible = !bOk;

			return bOk;
		}

		/// <summary>
		/// When neither the name nor the description differs from the stored values, no server call
		/// is made and false is returned, so no check mark is set.
		/// </summary>
		private async Task<bool> ValidateStoreName()
		{
			bool bOk = false;
			StoreName wooStoreName = _bottomControl as StoreName;
			string wantedStoreName = wooStoreName.GetStoreName();
			string storeAbout = wooStoreName.StoreAbout;
			string previousStoreName = _mcMain.seller.StoreName;

			if (_mcMain.seller.StoreName != wantedStoreName || _mcMain.seller.StoreAbout != storeAbout)
			{
				lbError.Text = "Validating...";
				lbError.Visible = true;
				// A new name must pass IsWantedStoreName and then get a URL from the server before
				// it is put on the seller. The later SetStoreNameDesc call therefore sends the new
				// name.
				if (_mcMain.seller.StoreName != wantedStoreName)
				{
					if (IsWantedStoreName(wantedStoreName))
					{
						string uRL = await wrt.GenerateStoreUrl(wantedStoreName);
						if (uRL != null)
						{
							// The returned URL may be wrapped in double quotes, and at most one is
							// stripped from each end: a reply of "\"my-shop\"" becomes my-shop.
							if (uRL[0] == '"')
							{
								uRL = uRL.Substring(1);
							}

							if (uRL[uRL.Length - 1] == '"')
							{
								uRL = uRL.Substring(0, uRL.Length - 1);
							}

							_mcMain.seller.StoreName = wantedStoreName;
							_mcMain.seller.StoreUrl = uRL;
							bOk = true;
						}
						else
						{
							lbError.Text = wrt.GetLastError;
							lbError.Visible = true;
							return false;
						}
					}
					else
					{
						lbError.Text = LanguageManager.Instance.GetAppText("StoreNameNotValide");
						lbError.Visible = true;
						return false;
					}
				}
				// bOk is true here only when the name has just changed. Otherwise the call runs
				// only because the description differs.
				if (bOk || _mcMain.seller.StoreAbout != storeAbout)
				{
					bOk = await wrt.SetStoreNameDesc(_mcMain.seller.StoreName, storeAbout);
					if (bOk)
					{
						_mcMain.seller.StoreAbout = storeAbout;
						_mcMain.seller.StoreValid |= StepStoreValid.STORENAME; // additive Flags
						lbError.Visible = false;
					}
					else
					{
						// The name is given back, so a retry with the same name calls the
						// server again.
						_mcMain.seller.StoreName = previousStoreName;
						lbError.Text = wrt.GetLastError;
					}
				}
				lbError.Visible = !bOk;
			}
			return bOk;

		}

		/// <summary>
		/// Accepts ASCII letters, digits, underscore, ampersand, space and hyphen. Because the
		/// pattern uses *, an empty name also matches. "Cards &amp; Co" passes, while a name with
		/// an accented letter fails.
		/// </summary>
		private bool IsWantedStoreName(string wantedStoreName)
		{
			Regex regex = new Regex("^[a-zA-Z0-9_& -]*$");
			return regex.IsMatch(wantedStoreName);
		}

		private async Task<bool> ValidateStorePayments()
		{
			bool bOk = false;
			lbError.Text = "Validating...";
			lbError.Visible = true;
			Payments pp = _bottomControl as Payments;
			string ppa = pp.GetPaypalAccount();
			bool accOth = pp.GetAcceptOther();
			string OthDet = pp.GetPayDetails();

			// Both checks must pass before anything is sent: a non-empty PayPal account, then
			// SamePayPalAccount returning true. Each failure shows its own localized message
			// ("PPMust" or "PPEqual").
			if (!string.IsNullOrEmpty(ppa))
			{

				if (pp.SamePayPalAccount() && !string.IsNullOrEmpty(ppa))
				{
					// Payment and return settings travel in one PaymentSettings object, so the
					// seller's current return policy is sent unchanged along with the new payment
					// values.
					PaymentSettings paymentSettings = new PaymentSettings()
					{
						PayPalEmail = ppa,
						AcceptOtherMethods = accOth,
						OtherAcceptedMethods = OthDet,
						ReturnPolicy = _mcMain.seller.ReturnPolicy()
					};

					bOk = await wrt.SetStorePaymentSettings(paymentSettings);
					if (bOk)
					{
						_mcMain.seller.StoreValid |= StepStoreValid.PAYPAL; // additive Flags
						_mcMain.seller.PayPayPalAccount = ppa;
						_mcMain.seller.PayOther = accOth;
						_mcMain.seller.PayDetails = OthDet;

						GiveCredits(StepGiftGiven.Payments, 70);
					}
					else
					{
						lbError.Text = wrt.GetLastError;
					}
				}
				else
				{
					lbError.Text = LanguageManager.Instance.GetAppText("PPEqual");
				}
			}
			else
			{
				lbError.Text = LanguageManager.Instance.GetAppText("PPMust");
			}
			lbError.Visible = !bOk;

			return bOk;
		}

		/// <summary>
		/// Sends the new return policy together with the payment values already stored on the
		/// seller. This is why the Returns button is enabled only after payments have been
		/// validated.
		/// </summary>
		private async Task<bool> ValidateReturns()
		{
			bool bOk = false;
			lbError.Text = "Validating...";
			lbError.Visible = true;

			Returns r = (Returns)_bottomControl;
			string rp = Seller.ReturnPolicy(r.RetAccept(), r.RetIPay(), r.RetDays(), r.RetText());
			PaymentSettings paymentSettings = new PaymentSettings()
			{
				PayPalEmail = _mcMain.seller.PayPayPalAccount,
				AcceptOtherMethods = _mcMain.seller.PayOther,
				OtherAcceptedMethods = _mcMain.seller.PayDetails,
				ReturnPolicy = rp
			};

			bOk = await wrt.SetStorePaymentSettings(paymentSettings);
			if (bOk)
			{
				_mcMain.seller.StoreValid |= StepStoreValid.RETURN; // additive Flags

				_mcMain.seller.RetAccept = r.RetAccept();
				_mcMain.seller.RetDays = r.RetDays();
				_mcMain.seller.RetIPay = r.RetIPay();
				_mcMain.seller.RetText = r.RetText();

				GiveCredits(StepGiftGiven.Returns, 70);
			}
			else
			{
				lbError.Text = wrt.GetLastError;
			}
			lbError.Visible = !bOk;
			return bOk;
		}

		private async Task<bool> ValidateAutoAnswers()
		{
			bool bOk = false;
			lbError.Text = "Validating...";
			lbError.Visible = true;
			AcceptDecline ad = (AcceptDecline)_bottomControl;
			AutoAnswerRule[] newRules = ad.GetAARules();
			OfferRules or = new OfferRules();
			or.Enabled = ad.UseAutoRules;

			// With auto answers turned off, an empty rule list is sent to the server, but on
			// success the panel's rules are still kept on the seller.
			if (or.Enabled)
			{
				foreach (var item in newRules)
				{
					or.Rules.Add(item.Copy2OfferRule());
				}
			}

			bOk = await wrt.SetStoreAutoAnswers(or);
			if (bOk)
			{
				_mcMain.seller.UseAutoAnswers = ad.UseAutoRules;
				// The seller's rule list is emptied and refilled from newRules rather than
				// replaced by a new list object.
				_mcMain.seller.AARules.Clear();
				_mcMain.seller.AARules.AddRange(newRules);
				_mcMain.seller.StoreValid |= StepStoreValid.AUTOANSWER; // additive Flags
				GiveCredits(StepGiftGiven.AutoAnswers, 70);
			}
			else
			{
				lbError.Text = wrt.GetLastError;
			}
			lbError.Visible = !bOk;

			return bOk;
		}

		private async Task<bool> ValidateStoreShipping()
		{
			bool bOk = false;
			lbError.Text = "Validating...";
			lbError.Visible = true;
			ShippingCost sc = (ShippingCost)_bottomControl;

			// ReadFields must return at least three entries: index 0 is national, 1 is neighbor
			// and 2 is international. Each Enveloppe value becomes that area's BasePrice.
			var shcs = sc.ReadFields();

			ShippingRules scs = new ShippingRules()
			{
				National = new ShippingRules.Area()
				{
					BasePrice = (decimal)shcs[0].Enveloppe,
					Standard = (decimal)shcs[0].Standard,
					Memorabilia = (decimal)shcs[0].Memorabilia,
					Graded = (decimal)shcs[0].Graded,
					Oversized = (decimal)shcs[0].Oversize
				},
				Neighbor = new ShippingRules.Area()
				{
					BasePrice = (decimal)shcs[1].Enveloppe,
					Standard = (decimal)shcs[1].Standard,
					Memorabilia = (decimal)shcs[1].Memorabilia,
					Graded = (decimal)shcs[1].Graded,
					Oversized = (decimal)shcs[1].Oversize
				},
				International = new ShippingRules.Area()
				{
					BasePrice = (decimal)shcs[2].Enveloppe,
					Standard = (decimal)shcs[2].Standard,
					Memorabilia = (decimal)shcs[2].Memorabilia,
					Graded = (decimal)shcs[2].Graded,
					Oversized = (decimal)shcs[2].Oversize
				}
			};

			bOk = await wrt.SetShippingSettings(scs);
			if (bOk)
			{
				_mcMain.seller.StoreValid |= StepStoreValid.SHIPPING; // additive Flags
				// Local shipping charges are copied only after the server has accepted them, so
				// the seller never holds values the server rejected.
				_mcMain.seller.ShipCharges[0].CopyFrom(shcs[0]);
				_mcMain.seller.ShipCharges[1].CopyFrom(shcs[1]);
				_mcMain.seller.ShipCharges[2].CopyFrom(shcs[2]);
				GiveCredits(StepGiftGiven.Shipping, 70);
			}
			else
			{
				lbError.Text = wrt.GetLastError;
			}
			lbError.Visible = !bOk;

			return bOk;
		}

		private async Task<bool> ValidateStoreDetails()
		{
			bool bOk = false;
			lbError.Text = "Validating...";
			lbError.Visible = true;
			StoreDetails sd = (StoreDetails)_bottomControl;
			// Only the path of the selected banner is sent. The seller's StoreBanner changes only
			// after the server accepts it.
			string wantedBanner = sd.GetSelectedBannerPath();

			bOk = await wrt.SetStoreBanner(wantedBanner);
			if (bOk)
			{
				_mcMain.seller.StoreBanner = wantedBanner;
				_mcMain.seller.StoreValid |= StepStoreValid.STOREDET; // additive Flags
				GiveCredits(StepGiftGiven.Details, 70);
			}
			else
			{
				lbError.Text = wrt.GetLastError;
			}
			lbError.Visible = !bOk;

			return bOk;
		}

		/// <summary>
		/// Credits are granted once per gift flag. The first successful shipping validation adds 70
		/// and sets Shipping in GiftGivens, and any later validation of that step adds nothing.
		/// </summary>
		private void GiveCredits(StepGiftGiven gift, int value)
		{
			if (!_mcMain.seller.GiftGivens.HasFlag(gift))
			{
				_mcMain.seller.GiftGivens |= gift;
				// Credits
				_mcMain.seller.LocalCredits += value;
			}

		}

		/// <summary>
		/// Subscribes to Autorized so the eBay button's check mark follows KE.Active as soon as the
		/// panel reports its result.
		/// </summary>
		private void kFabEbay_Click(object sender, EventArgs e)
		{
			richTextBox1.LoadFile(Path.Combine(_storeFolder, "Ebay" + _lngCode + ".rtf"));
			EbayStore sc = new EbayStore(_mcMain);

			new AideHtml(PageType.KRONOAPP, "evvavia-ebay-setup");

			sc.Autorized += eBay_Autorized;
			tableLayoutPanel1.Controls.Add(sc);
			tableLayoutPanel1.SetRow(sc, 1);
			SetBottomControl(sc);
		}

		private void eBay_Autorized(object sender, EventArgs e)
		{
			kFabEbay.FaText = _mcMain.KE.Active ? "\uf058" : ""; // circle check mark
		}

		/// <summary>
		/// Links in the RTF text are opened through the shell with Process.Start, except for the
		/// two listed sample links, which are ignored.
		/// </summary>
		private void richTextBox1_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			if (e.LinkText != "www.shop.example/store/first-sample-shop" && e.LinkText != "www.shop.example/store/second-sample-shop")
			{
				System.Diagnostics.Process.Start(e.LinkText);
			}
		}

		private void kBtnTools_Click(object sender, EventArgs e)
		{
			Tools t = new Tools(_mcMain, null);
			t.ShowDialog();
			t.Dispose();
		}

		/// <summary>
		/// Shows the Tools dialog modally. A form shown with ShowDialog is not disposed when it
		/// closes, so it is disposed explicitly afterwards.
		/// </summary>
		private void lbTools_Click(object sender, EventArgs e)
		{
			Tools t = new Tools(_mcMain, null);
			t.ShowDialog();
			t.Dispose();
		}

	}

}
