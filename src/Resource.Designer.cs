#pragma warning disable 1591

namespace LogoQuiz3DAndroid {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.1.111")]
	public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public partial class Drawable {

			// aapt resource value: 0x7f020000
			public const int badanswer = 2130837504;

			// aapt resource value: 0x7f020001
			public const int hint_active = 2130837505;

			// aapt resource value: 0x7f020002
			public const int icon = 2130837506;

			// aapt resource value: 0x7f020003
			public const int level_tile_animated = 2130837507;

			// aapt resource value: 0x7f020004
			public const int level_tile_locked = 2130837508;

			// aapt resource value: 0x7f020005
			public const int nearlyanswer = 2130837509;

			static Drawable() { global::Android.Runtime.ResourceIdManager.UpdateIdValues(); }

			private Drawable() { }
		}

		public partial class Id {

			// aapt resource value: 0x7f060000
			public const int helpImage = 2131099648;

			// aapt resource value: 0x7f060001
			public const int title = 2131099649;

			// aapt resource value: 0x7f060002
			public const int changeButton = 2131099650;

			// aapt resource value: 0x7f060003
			public const int playerPosText = 2131099651;

			// aapt resource value: 0x7f060004
			public const int col1Text = 2131099652;

			// aapt resource value: 0x7f060005
			public const int col2Text = 2131099653;

			// aapt resource value: 0x7f060006
			public const int col3Text = 2131099654;

			// aapt resource value: 0x7f060007
			public const int horizontalScrollView1 = 2131099655;

			// aapt resource value: 0x7f060008
			public const int logo1 = 2131099656;

			// aapt resource value: 0x7f060009
			public const int logoCompleted1 = 2131099657;

			// aapt resource value: 0x7f06000a
			public const int logo2 = 2131099658;

			// aapt resource value: 0x7f06000b
			public const int logoCompleted2 = 2131099659;

			// aapt resource value: 0x7f06000c
			public const int logo3 = 2131099660;

			// aapt resource value: 0x7f06000d
			public const int logoCompleted3 = 2131099661;

			// aapt resource value: 0x7f06000e
			public const int logo4 = 2131099662;

			// aapt resource value: 0x7f06000f
			public const int logoCompleted4 = 2131099663;

			// aapt resource value: 0x7f060010
			public const int logo5 = 2131099664;

			// aapt resource value: 0x7f060011
			public const int logoCompleted5 = 2131099665;

			// aapt resource value: 0x7f060012
			public const int logo6 = 2131099666;

			// aapt resource value: 0x7f060013
			public const int logoCompleted6 = 2131099667;

			// aapt resource value: 0x7f060014
			public const int logo7 = 2131099668;

			// aapt resource value: 0x7f060015
			public const int logoCompleted7 = 2131099669;

			// aapt resource value: 0x7f060016
			public const int logo8 = 2131099670;

			// aapt resource value: 0x7f060017
			public const int logoCompleted8 = 2131099671;

			// aapt resource value: 0x7f060018
			public const int logo9 = 2131099672;

			// aapt resource value: 0x7f060019
			public const int logoCompleted9 = 2131099673;

			// aapt resource value: 0x7f06001a
			public const int logo10 = 2131099674;

			// aapt resource value: 0x7f06001b
			public const int logoCompleted10 = 2131099675;

			// aapt resource value: 0x7f06001c
			public const int logo11 = 2131099676;

			// aapt resource value: 0x7f06001d
			public const int logoCompleted11 = 2131099677;

			// aapt resource value: 0x7f06001e
			public const int logo12 = 2131099678;

			// aapt resource value: 0x7f06001f
			public const int logoCompleted12 = 2131099679;

			// aapt resource value: 0x7f060020
			public const int logo13 = 2131099680;

			// aapt resource value: 0x7f060021
			public const int logoCompleted13 = 2131099681;

			// aapt resource value: 0x7f060022
			public const int logo14 = 2131099682;

			// aapt resource value: 0x7f060023
			public const int logoCompleted14 = 2131099683;

			// aapt resource value: 0x7f060024
			public const int logo15 = 2131099684;

			// aapt resource value: 0x7f060025
			public const int logoCompleted15 = 2131099685;

			// aapt resource value: 0x7f060026
			public const int logo16 = 2131099686;

			// aapt resource value: 0x7f060027
			public const int logoCompleted16 = 2131099687;

			// aapt resource value: 0x7f060028
			public const int logo17 = 2131099688;

			// aapt resource value: 0x7f060029
			public const int logoCompleted17 = 2131099689;

			// aapt resource value: 0x7f06002a
			public const int logo18 = 2131099690;

			// aapt resource value: 0x7f06002b
			public const int logoCompleted18 = 2131099691;

			// aapt resource value: 0x7f06002c
			public const int logo19 = 2131099692;

			// aapt resource value: 0x7f06002d
			public const int logoCompleted19 = 2131099693;

			// aapt resource value: 0x7f06002e
			public const int logo20 = 2131099694;

			// aapt resource value: 0x7f06002f
			public const int logoCompleted20 = 2131099695;

			// aapt resource value: 0x7f060030
			public const int logo21 = 2131099696;

			// aapt resource value: 0x7f060031
			public const int logoCompleted21 = 2131099697;

			// aapt resource value: 0x7f060032
			public const int logo22 = 2131099698;

			// aapt resource value: 0x7f060033
			public const int logoCompleted22 = 2131099699;

			// aapt resource value: 0x7f060034
			public const int logo23 = 2131099700;

			// aapt resource value: 0x7f060035
			public const int logoCompleted23 = 2131099701;

			// aapt resource value: 0x7f060036
			public const int logo24 = 2131099702;

			// aapt resource value: 0x7f060037
			public const int logoCompleted24 = 2131099703;

			// aapt resource value: 0x7f060038
			public const int logo25 = 2131099704;

			// aapt resource value: 0x7f060039
			public const int logoCompleted25 = 2131099705;

			// aapt resource value: 0x7f06003a
			public const int logo26 = 2131099706;

			// aapt resource value: 0x7f06003b
			public const int logoCompleted26 = 2131099707;

			// aapt resource value: 0x7f06003c
			public const int logo27 = 2131099708;

			// aapt resource value: 0x7f06003d
			public const int logoCompleted27 = 2131099709;

			// aapt resource value: 0x7f06003e
			public const int logo28 = 2131099710;

			// aapt resource value: 0x7f06003f
			public const int logoCompleted28 = 2131099711;

			// aapt resource value: 0x7f060040
			public const int logo29 = 2131099712;

			// aapt resource value: 0x7f060041
			public const int logoCompleted29 = 2131099713;

			// aapt resource value: 0x7f060042
			public const int logo30 = 2131099714;

			// aapt resource value: 0x7f060043
			public const int logoCompleted30 = 2131099715;

			// aapt resource value: 0x7f060044
			public const int logo31 = 2131099716;

			// aapt resource value: 0x7f060045
			public const int logoCompleted31 = 2131099717;

			// aapt resource value: 0x7f060046
			public const int logo32 = 2131099718;

			// aapt resource value: 0x7f060047
			public const int logoCompleted32 = 2131099719;

			// aapt resource value: 0x7f060048
			public const int logo33 = 2131099720;

			// aapt resource value: 0x7f060049
			public const int logoCompleted33 = 2131099721;

			// aapt resource value: 0x7f06004a
			public const int logo34 = 2131099722;

			// aapt resource value: 0x7f06004b
			public const int logoCompleted34 = 2131099723;

			// aapt resource value: 0x7f06004c
			public const int logo35 = 2131099724;

			// aapt resource value: 0x7f06004d
			public const int logoCompleted35 = 2131099725;

			// aapt resource value: 0x7f06004e
			public const int horizontal_pager = 2131099726;

			// aapt resource value: 0x7f06004f
			public const int levelImage1 = 2131099727;

			// aapt resource value: 0x7f060050
			public const int LevelText1 = 2131099728;

			// aapt resource value: 0x7f060051
			public const int levelImage2 = 2131099729;

			// aapt resource value: 0x7f060052
			public const int LevelText2 = 2131099730;

			// aapt resource value: 0x7f060053
			public const int levelImage3 = 2131099731;

			// aapt resource value: 0x7f060054
			public const int LevelText3 = 2131099732;

			// aapt resource value: 0x7f060055
			public const int levelImage4 = 2131099733;

			// aapt resource value: 0x7f060056
			public const int LevelText4 = 2131099734;

			// aapt resource value: 0x7f060057
			public const int levelImage5 = 2131099735;

			// aapt resource value: 0x7f060058
			public const int LevelText5 = 2131099736;

			// aapt resource value: 0x7f060059
			public const int levelImage6 = 2131099737;

			// aapt resource value: 0x7f06005a
			public const int LevelText6 = 2131099738;

			// aapt resource value: 0x7f06005b
			public const int tab_radiogroup = 2131099739;

			// aapt resource value: 0x7f06005c
			public const int button0 = 2131099740;

			// aapt resource value: 0x7f06005d
			public const int button1 = 2131099741;

			// aapt resource value: 0x7f06005e
			public const int button2 = 2131099742;

			// aapt resource value: 0x7f06005f
			public const int button3 = 2131099743;

			// aapt resource value: 0x7f060060
			public const int button4 = 2131099744;

			// aapt resource value: 0x7f060061
			public const int button5 = 2131099745;

			// aapt resource value: 0x7f060062
			public const int coinsText = 2131099746;

			// aapt resource value: 0x7f060063
			public const int levelsButton1 = 2131099747;

			// aapt resource value: 0x7f060064
			public const int levelsButton2 = 2131099748;

			// aapt resource value: 0x7f060065
			public const int levelsButton3 = 2131099749;

			// aapt resource value: 0x7f060066
			public const int levelsButton4 = 2131099750;

			// aapt resource value: 0x7f060067
			public const int howToPlayButton = 2131099751;

			// aapt resource value: 0x7f060068
			public const int tournyButton = 2131099752;

			// aapt resource value: 0x7f060069
			public const int productsButton = 2131099753;

			// aapt resource value: 0x7f06006a
			public const int leaderboardsButton = 2131099754;

			// aapt resource value: 0x7f06006b
			public const int soundButton = 2131099755;

			// aapt resource value: 0x7f06006c
			public const int rateButton = 2131099756;

			// aapt resource value: 0x7f06006d
			public const int incentivizedFacebookButton = 2131099757;

			// aapt resource value: 0x7f06006e
			public const int facebookButton = 2131099758;

			// aapt resource value: 0x7f06006f
			public const int twitterButton = 2131099759;

			// aapt resource value: 0x7f060070
			public const int obtarioButton = 2131099760;

			// aapt resource value: 0x7f060071
			public const int resetDataButton = 2131099761;

			// aapt resource value: 0x7f060072
			public const int TextViewTitle = 2131099762;

			// aapt resource value: 0x7f060073
			public const int TextViewTitles = 2131099763;

			// aapt resource value: 0x7f060074
			public const int buttonOk = 2131099764;

			// aapt resource value: 0x7f060075
			public const int TextViewLargeContent = 2131099765;

			// aapt resource value: 0x7f060076
			public const int CoinsAmountTextView = 2131099766;

			// aapt resource value: 0x7f060077
			public const int LayoutNewLevelUnlocked = 2131099767;

			// aapt resource value: 0x7f060078
			public const int coinsAvailable = 2131099768;

			// aapt resource value: 0x7f060079
			public const int logoImage = 2131099769;

			// aapt resource value: 0x7f06007a
			public const int answerFeedback = 2131099770;

			// aapt resource value: 0x7f06007b
			public const int editTextFill = 2131099771;

			// aapt resource value: 0x7f06007c
			public const int checkButton = 2131099772;

			// aapt resource value: 0x7f06007d
			public const int hintButtons = 2131099773;

			// aapt resource value: 0x7f06007e
			public const int hint1Button = 2131099774;

			// aapt resource value: 0x7f06007f
			public const int hint2Button = 2131099775;

			// aapt resource value: 0x7f060080
			public const int resoveButton = 2131099776;

			// aapt resource value: 0x7f060081
			public const int completedInfoPanel = 2131099777;

			// aapt resource value: 0x7f060082
			public const int answeredTitle = 2131099778;

			// aapt resource value: 0x7f060083
			public const int answeredContent = 2131099779;

			// aapt resource value: 0x7f060084
			public const int storeButtonBottom = 2131099780;

			// aapt resource value: 0x7f060085
			public const int shareButton = 2131099781;

			// aapt resource value: 0x7f060086
			public const int inputRow = 2131099782;

			// aapt resource value: 0x7f060087
			public const int imageDelete = 2131099783;

			// aapt resource value: 0x7f060088
			public const int keyboardPanel = 2131099784;

			// aapt resource value: 0x7f060089
			public const int buttonQ = 2131099785;

			// aapt resource value: 0x7f06008a
			public const int buttonW = 2131099786;

			// aapt resource value: 0x7f06008b
			public const int buttonE = 2131099787;

			// aapt resource value: 0x7f06008c
			public const int buttonR = 2131099788;

			// aapt resource value: 0x7f06008d
			public const int buttonT = 2131099789;

			// aapt resource value: 0x7f06008e
			public const int buttonY = 2131099790;

			// aapt resource value: 0x7f06008f
			public const int buttonU = 2131099791;

			// aapt resource value: 0x7f060090
			public const int buttonI = 2131099792;

			// aapt resource value: 0x7f060091
			public const int buttonO = 2131099793;

			// aapt resource value: 0x7f060092
			public const int buttonP = 2131099794;

			// aapt resource value: 0x7f060093
			public const int buttonÁ = 2131099795;

			// aapt resource value: 0x7f060094
			public const int buttonS = 2131099796;

			// aapt resource value: 0x7f060095
			public const int buttonD = 2131099797;

			// aapt resource value: 0x7f060096
			public const int buttonF = 2131099798;

			// aapt resource value: 0x7f060097
			public const int buttonG = 2131099799;

			// aapt resource value: 0x7f060098
			public const int buttonH = 2131099800;

			// aapt resource value: 0x7f060099
			public const int buttonJ = 2131099801;

			// aapt resource value: 0x7f06009a
			public const int buttonK = 2131099802;

			// aapt resource value: 0x7f06009b
			public const int buttonL = 2131099803;

			// aapt resource value: 0x7f06009c
			public const int buttonMore = 2131099804;

			// aapt resource value: 0x7f06009d
			public const int buttonSpace = 2131099805;

			// aapt resource value: 0x7f06009e
			public const int buttonZ = 2131099806;

			// aapt resource value: 0x7f06009f
			public const int buttonX = 2131099807;

			// aapt resource value: 0x7f0600a0
			public const int buttonC = 2131099808;

			// aapt resource value: 0x7f0600a1
			public const int buttonV = 2131099809;

			// aapt resource value: 0x7f0600a2
			public const int buttonB = 2131099810;

			// aapt resource value: 0x7f0600a3
			public const int buttonN = 2131099811;

			// aapt resource value: 0x7f0600a4
			public const int buttonM = 2131099812;

			// aapt resource value: 0x7f0600a5
			public const int deleteButton = 2131099813;

			// aapt resource value: 0x7f0600a6
			public const int buttonOne = 2131099814;

			// aapt resource value: 0x7f0600a7
			public const int buttonTwo = 2131099815;

			// aapt resource value: 0x7f0600a8
			public const int buttonThree = 2131099816;

			// aapt resource value: 0x7f0600a9
			public const int status = 2131099817;

			// aapt resource value: 0x7f0600aa
			public const int Buy500 = 2131099818;

			// aapt resource value: 0x7f0600ab
			public const int Buy1200 = 2131099819;

			// aapt resource value: 0x7f0600ac
			public const int Buy3000 = 2131099820;

			// aapt resource value: 0x7f0600ad
			public const int UnlockFullVersion = 2131099821;

			// aapt resource value: 0x7f0600ae
			public const int BuyFullVersion = 2131099822;

			// aapt resource value: 0x7f0600af
			public const int reconnectButton = 2131099823;

			static Id() { global::Android.Runtime.ResourceIdManager.UpdateIdValues(); }

			private Id() { }
		}

		public partial class Layout {

			// aapt resource value: 0x7f030000
			public const int helpPhone = 2130903040;

			// aapt resource value: 0x7f030001
			public const int leaderboardsPhone = 2130903041;

			// aapt resource value: 0x7f030002
			public const int leaderboardsTablet = 2130903042;

			// aapt resource value: 0x7f030003
			public const int LevelActivity = 2130903043;

			// aapt resource value: 0x7f030004
			public const int LevelActivityL = 2130903044;

			// aapt resource value: 0x7f030005
			public const int LevelSelect = 2130903045;

			// aapt resource value: 0x7f030006
			public const int LevelSelectL = 2130903046;

			// aapt resource value: 0x7f030007
			public const int mainPhone = 2130903047;

			// aapt resource value: 0x7f030008
			public const int mainTablet = 2130903048;

			// aapt resource value: 0x7f030009
			public const int messagebox = 2130903049;

			// aapt resource value: 0x7f03000a
			public const int messagebox_allclear = 2130903050;

			// aapt resource value: 0x7f03000b
			public const int messagebox_allclear_tablet = 2130903051;

			// aapt resource value: 0x7f03000c
			public const int messagebox_large_content = 2130903052;

			// aapt resource value: 0x7f03000d
			public const int messagebox_large_content_tablet = 2130903053;

			// aapt resource value: 0x7f03000e
			public const int messagebox_logocompleted = 2130903054;

			// aapt resource value: 0x7f03000f
			public const int messagebox_logocompleted_tablet = 2130903055;

			// aapt resource value: 0x7f030010
			public const int messagebox_tablet = 2130903056;

			// aapt resource value: 0x7f030011
			public const int question = 2130903057;

			// aapt resource value: 0x7f030012
			public const int question_tablet = 2130903058;

			// aapt resource value: 0x7f030013
			public const int StoreView = 2130903059;

			// aapt resource value: 0x7f030014
			public const int StoreViewLargeSize = 2130903060;

			static Layout() { global::Android.Runtime.ResourceIdManager.UpdateIdValues(); }

			private Layout() { }
		}

		public partial class String {

			// aapt resource value: 0x7f050000
			public const int app_name = 2131034112;

			// aapt resource value: 0x7f050001
			public const int LevelsFolder = 2131034113;

			// aapt resource value: 0x7f050002
			public const int FirstPackage = 2131034114;

			// aapt resource value: 0x7f050003
			public const int SecondPackage = 2131034115;

			// aapt resource value: 0x7f050004
			public const int Out = 2131034116;

			// aapt resource value: 0x7f050005
			public const int SoundOn = 2131034117;

			// aapt resource value: 0x7f050006
			public const int SoundOff = 2131034118;

			// aapt resource value: 0x7f050007
			public const int level = 2131034119;

			// aapt resource value: 0x7f050008
			public const int level_locked = 2131034120;

			// aapt resource value: 0x7f050009
			public const int level_text = 2131034121;

			// aapt resource value: 0x7f05000a
			public const int hint = 2131034122;

			// aapt resource value: 0x7f05000b
			public const int hint2 = 2131034123;

			// aapt resource value: 0x7f05000c
			public const int resolveDialog = 2131034124;

			// aapt resource value: 0x7f05000d
			public const int FreeHintFirst = 2131034125;

			// aapt resource value: 0x7f05000e
			public const int go_to_store = 2131034126;

			// aapt resource value: 0x7f05000f
			public const int CorrectAnswerAmount = 2131034127;

			// aapt resource value: 0x7f050010
			public const int share_text = 2131034128;

			// aapt resource value: 0x7f050011
			public const int share_action = 2131034129;

			// aapt resource value: 0x7f050012
			public const int TitleNotification = 2131034130;

			// aapt resource value: 0x7f050013
			public const int UpgradeVersionMessage = 2131034131;

			// aapt resource value: 0x7f050014
			public const int HelpTitle = 2131034132;

			// aapt resource value: 0x7f050015
			public const int HowToPlayText1 = 2131034133;

			// aapt resource value: 0x7f050016
			public const int HowToPlayText2 = 2131034134;

			// aapt resource value: 0x7f050017
			public const int HowToPlayText3 = 2131034135;

			// aapt resource value: 0x7f050018
			public const int HowToPlayText4 = 2131034136;

			// aapt resource value: 0x7f050019
			public const int HowToPlayText5 = 2131034137;

			// aapt resource value: 0x7f05001a
			public const int TitleHowToGetCoins = 2131034138;

			// aapt resource value: 0x7f05001b
			public const int HowToBuyText1 = 2131034139;

			// aapt resource value: 0x7f05001c
			public const int HowToBuyText2 = 2131034140;

			// aapt resource value: 0x7f05001d
			public const int HowToBuyText3 = 2131034141;

			// aapt resource value: 0x7f05001e
			public const int ResetDataAlert = 2131034142;

			// aapt resource value: 0x7f05001f
			public const int Yes = 2131034143;

			// aapt resource value: 0x7f050020
			public const int No = 2131034144;

			// aapt resource value: 0x7f050021
			public const int AllDataDeletedMessage = 2131034145;

			// aapt resource value: 0x7f050022
			public const int Loading = 2131034146;

			// aapt resource value: 0x7f050023
			public const int PlayerPos = 2131034147;

			// aapt resource value: 0x7f050024
			public const int BuyCoins = 2131034148;

			// aapt resource value: 0x7f050025
			public const int BuyFullVersion = 2131034149;

			// aapt resource value: 0x7f050026
			public const int BoughtCoins = 2131034150;

			// aapt resource value: 0x7f050027
			public const int UnlockedFullVersion = 2131034151;

			// aapt resource value: 0x7f050028
			public const int storeCantConnect = 2131034152;

			// aapt resource value: 0x7f050029
			public const int errorGettingInfo = 2131034153;

			static String() { global::Android.Runtime.ResourceIdManager.UpdateIdValues(); }

			private String() { }
		}
	}
}
#pragma warning restore 1591
