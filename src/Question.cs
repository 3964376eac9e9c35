/*
 * Shows one logo question for a level. The level and logo indices come from the launching intent
 * and are used to load the Logo model and its image from the app assets. On a tablet the answer is
 * typed on an on-screen letter keyboard; on a phone it is typed into an edit field. Hint and
 * resolve buttons ask the player singleton for hint text, and the check button or Enter key sends
 * the typed title to the Logo for grading. Each outcome updates counters in Config, is flushed to
 * storage and is reported to App Center Analytics under a per-logo tracking id.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Timers;
using AndroidX.Core.Content;
using System;
using System.Resources;
using System.Xml.Linq;
using Android.Views.InputMethods;
using Android.Util;
using System.IO;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Media;
using Microsoft.AppCenter.Analytics;

namespace LogoQuiz3DAndroid
{
	using ExtensionMethods;

	[Activity(Label = "Logo")]
	public class Question : Activity
	{
		/// <summary>
		/// Store message shown in place of a hint when the player handler answers a hint request
		/// with the string noCoins.
		/// </summary>
		private string _noCoins;
		/// <summary>
		/// Set once in OnCreate; it picks the orientation, the layout, the on-screen keyboard and
		/// the message box style.
		/// </summary>
		private bool _isTablet;

		/// <summary>
		/// Zero-based indices read from the intent extras; together they pick the logo inside
		/// LevelHandler.Levels, and they are passed back to the player and level handlers.
		/// </summary>
		private int _level;
		private int _logoID;
		public Logo Logo { get; private set; }

		/// <summary>
		/// Icon drawn on top of a hint button once that hint has been opened.
		/// </summary>
		private Drawable _hintActiveImage;
		private Button _showHint;
		private Button _checkButton;
		private Button _showHint2;
		private EditText _answer;
		private TextView _coinsAvailable;
		private LinearLayout _hintButtons;
		private LinearLayout _completedInfo;
		private TextView _answeredTitle;
		private TextView _answeredContent;
		private Button _storeButton;
		private Button _resolveButton;
		private Button _shareButton;
		private TextView _input;
		private ImageView _answerFeedback;
		private ImageView _imageView;
		private ImageView _imageDelete;
		private Bitmap _image;

		/// <summary>
		/// Event name for every analytics call from this screen, for example level index 0 and
		/// first title Nike give "Level 1: Nike".
		/// </summary>
		private string _trackingId;

		/// <summary>
		/// Sets window features and orientation, then builds the screen through Initialize.
		/// </summary>
		protected override void OnCreate(Bundle savedInstanceState)
		{
			_noCoins = GetString(Resource.String.go_to_store);
			base.OnCreate(savedInstanceState);
			// A window feature has to be requested before any content view is set, so this must
			// run before Initialize calls SetContentView.
			this.RequestWindowFeature(WindowFeatures.NoTitle);
			_isTablet = this.IsXLargeScreen();

			// Phones are locked to portrait with the view panned above the system keyboard;
			// tablets are locked to landscape with the system keyboard kept hidden, because they
			// use the on-screen letter buttons.
			if (!_isTablet)
			{
				RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
				this.Window.SetSoftInputMode(SoftInput.AdjustPan);
			}
			else
			{
				RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
				this.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
			}

			_hintActiveImage = ContextCompat.GetDrawable(this, Resource.Drawable.hint_active);

			Initialize();		
		}

		/// <summary>
		/// Runs on every return to the front, so the coin count and hint icons are redrawn from the
		/// current player and logo state.
		/// </summary>
		protected override void OnResume()
		{
			UpdateUIElements();
			base.OnResume();
		}
		

		/// <summary>
		/// Reads the intent, loads the layout and logo bitmap, looks up every view, switches to the
		/// solved view for a completed logo and wires all click handlers. Every view lookup must
		/// finish before the UpdateUIElements call here, which touches the hint buttons and coin
		/// label.
		/// </summary>
		private void Initialize()
		{
			_level = Intent.GetIntExtra("level", 0);
			_logoID = Intent.GetIntExtra("logo", 0);
			// Missing extras default to 0, so the activity then opens the first logo of the first
			// level.
			Logo = LevelHandler.Levels[_level].Logos[_logoID];
			_trackingId = string.Format("Level {0}: {1}", _level + 1, Logo.Titles[0]);

			if (!this.IsXLargeScreen())
			{
				SetContentView(Resource.Layout.question);
			}
			else
			{
				SetContentView(Resource.Layout.question_tablet);
			}

			//set logo image
			_imageView = FindViewById<ImageView>(Resource.Id.logoImage);

			// Images are stored per level under the Logos asset folder, named by Logo.Image.
			var path = "Logos/" + _level.ToString() + "/" + Logo.Image;
			var input = Assets.Open(path);

			// Assets are treated as drawn at the default 160 dpi and scaled to the device density,
			// so a 100 pixel wide image becomes 300 pixels on a 480 dpi screen.
			BitmapFactory.Options imgOptions = new BitmapFactory.Options() //for scaling of bitmaps account for different screen densities
			{
				InScaled = true,
				InDensity = (int)DisplayMetricsDensity.Default,
				InTargetDensity = (int)Resources.DisplayMetrics.DensityDpi
			};

			Rect r = new Rect();
			_image = BitmapFactory.DecodeStream(input, r, imgOptions);
			input.Close();

			_imageView.SetImageBitmap(_image);
			_answer = FindViewById<EditText>(Resource.Id.editTextFill);
			_showHint = FindViewById<Button>(Resource.Id.hint1Button);
			_showHint2 = FindViewById<Button>(Resource.Id.hint2Button);
			_completedInfo = FindViewById<LinearLayout>(Resource.Id.completedInfoPanel);
			_hintButtons = FindViewById<LinearLayout>(Resource.Id.hintButtons);
			_checkButton = FindViewById<Button>(Resource.Id.checkButton);
			_coinsAvailable = FindViewById<TextView>(Resource.Id.coinsAvailable);
			_answeredTitle = FindViewById<TextView>(Resource.Id.answeredTitle);
			_answeredContent = FindViewById<TextView>(Resource.Id.answeredContent);
			_storeButton = FindViewById<Button>(Resource.Id.storeButtonBottom);
			_resolveButton = FindViewById<Button>(Resource.Id.resoveButton);
			// Uses the same view id as _answer, so both fields refer to one edit field: _answer is
			// used for editing and _input for reading the answer and disabling it.
			_input = FindViewById<TextView>(Resource.Id.editTextFill);
			_answerFeedback = FindViewById<ImageView>(Resource.Id.answerFeedback);
			_imageDelete = FindViewById<ImageView>(Resource.Id.imageDelete);
			_shareButton = FindViewById<Button>(Resource.Id.shareButton);

			UpdateUIElements();

			// For a logo that is already solved, the input and hint controls are hidden and the
			// panel shows the first title with the first hint text.
			if (Logo.Completed)
			{
				_showHint.Visibility = ViewStates.Gone;
				_answer.Visibility = ViewStates.Gone;
				_answeredTitle.Text = Logo.Titles[0];
				_answeredContent.Text = Logo.Hint1;
				_completedInfo.Visibility = ViewStates.Visible;
				_hintButtons.Visibility = ViewStates.Gone;
				_checkButton.Visibility = ViewStates.Gone;

				if (_isTablet)
				{
					var inputRow = FindViewById<LinearLayout>(Resource.Id.inputRow);
					var inputPanel = FindViewById<LinearLayout>(Resource.Id.keyboardPanel);
					inputPanel.Visibility = ViewStates.Gone;
					inputRow.Visibility = ViewStates.Gone;
					_imageDelete.Visibility = ViewStates.Gone;
					// The hidden rows are not used again on this screen, so their managed wrappers
					// are disposed right away.
					inputPanel.Dispose();
					inputRow.Dispose();
				}
			}

			_shareButton.Click += (sender, args) =>
			{
				Analytics.TrackEvent(_trackingId, new Dictionary<string, string> { { "Action", "Share click" } });
				// Gives the level position inside the selected package, which holds six levels:
				// level index 8 in package 1 gives 2. That value and the logo index name the
				// shared image in the URL below.
				var levelMultipleSixRemainder = _level - LevelHandler.SelectedPackage * 6;
				var url = "http://www.quizmaker.example/Media/Default/LogoQuiz/Win8Share/" + LevelHandler.SelectedPackage + "/" + levelMultipleSixRemainder + "-" + _logoID + ".png";
				Log.Debug("logourl", url);
				var sendIntent = new Intent(Intent.ActionSend);
				sendIntent.SetType("text/plain");
				sendIntent.PutExtra(Intent.ExtraText, GetString(Resource.String.share_text) + " " + url);

				StartActivity(Intent.CreateChooser(sendIntent, GetString(Resource.String.share_action)));
			};
			
			_storeButton.Click += (sender, args) =>
			{
				StartActivity(typeof(StoreGoogle));
			};			

			_showHint.Click += (sender, args) =>
			{
				// Checked before GetHint runs, so the HintUsed event is tracked only the first
				// time this hint is unlocked, not when an open hint is viewed again.
				var unlockedAlready = false;
				if (Logo.Hint1Open)
				{
					unlockedAlready = true;
				}
				SoundHandler.Play(SoundHandler.Sounds.Click);
				var hint = PlayerHandler.Instance.GetHint(_level, _logoID, 1, this);
				if (hint == "noCoins")
				{
					hint = _noCoins;
				}
				else
				{
					if (!unlockedAlready)
					{
						Analytics.TrackEvent(_trackingId, new Dictionary<string, string> { { "HintUsed", "1" } } );
					}
				}

				// Redraws the hint icon and coin count after GetHint, which may have opened the
				// hint.
				UpdateUIElements();
				MessageBox.ShowMessageBoxLargeContent(this, GetString(Resource.String.hint), hint, _isTablet);
			};			

			_showHint2.Click += (sender, args) =>
			{
				var unlockedAlready = false;
				if (Logo.Hint2Open)
				{
					unlockedAlready = true;
				}
				SoundHandler.Play(SoundHandler.Sounds.Click);
				var hint = PlayerHandler.Instance.GetHint(_level, _logoID, 2, this);
				if (hint == "noCoins")
				{
					hint = _noCoins;
				}
				else
				{
					if (!unlockedAlready)
					{
						Analytics.TrackEvent(_trackingId, new Dictionary<string, string> { { "HintUsed", "2" } });
					}
				}
				
				UpdateUIElements();
				MessageBox.ShowMessageBox(this, GetString(Resource.String.hint2), hint, _isTablet);
			};			
			
			// Index 3 asks for the resolving answer. On success the answer is only written into
			// the field; the player still has to check it.
			_resolveButton.Click += (sender, args) =>
			{
				var unlockedAlready = false;
				if (Logo.HintResolveOpen)
				{
					unlockedAlready = true;
				}
				SoundHandler.Play(SoundHandler.Sounds.Click);
				var hint = PlayerHandler.Instance.GetHint(_level, _logoID, 3, this);
				if (hint == "noCoins")
				{
					MessageBox.ShowMessageBox(this, GetString(Resource.String.resolveDialog), _noCoins, _isTablet);
				}
				else
				{
					if (!unlockedAlready)
					{
						Analytics.TrackEvent(_trackingId, new Dictionary<string, string> { { "HintUsed", "AutoResolve" } });
					}

					_answer.Text = hint;
					UpdateUIElements();
				}
			};

			_checkButton.Click += (sender, args) =>
			{
				HandleTextEntered();
			};

			_answer.SetOnKeyListener(new KeyListener(this));

			if (_isTablet)
			{
				_imageDelete.Click += (sender, args) =>
				{
					_answer.Text = string.Empty;
				};

				HandleKeyboardInput();
			}
		}

		/// <summary>
		/// Marks each opened hint with the active icon and shows the coin total with invariant
		/// culture. It never resets an icon, so a hint closing again would not be shown.
		/// </summary>
		private void UpdateUIElements()
		{
			if (Logo.Hint1Open)
			{
				_showHint.SetCompoundDrawablesWithIntrinsicBounds(null, _hintActiveImage, null, null);
			}

			if (Logo.Hint2Open)
			{
				_showHint2.SetCompoundDrawablesWithIntrinsicBounds(null, _hintActiveImage, null, null);
			}  
			
			if (Logo.HintResolveOpen)
			{
				_resolveButton.SetCompoundDrawablesWithIntrinsicBounds(null, _hintActiveImage, null, null);
			}

			_coinsAvailable.Text = PlayerHandler.Instance.Coins.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		//helper methods
		private void RemoveOnCorrectPosition()
		{
			SoundHandler.Play(SoundHandler.Sounds.Click);
			if (_answer.Text.Length > 0)
			{
				_answer.Text = _answer.Text.Substring(0, _answer.Text.Length - 1);
				_answer.SetSelection(_answer.Text.Length);
			}
		}

		/// <summary>
		/// Builds the tablet keyboard. Every letter, digit, space and the More button add their one
		/// character at the cursor; the delete button removes the last one.
		/// </summary>
		private void HandleKeyboardInput()
		{
			// The listener consumes every touch, so the field's own touch handling never runs and
			// typing comes only from these buttons.
			_answer.SetOnTouchListener(new TouchListener());

			FindViewById<Button>(Resource.Id.deleteButton).Click += (s, e) =>
			{
				RemoveOnCorrectPosition();
			};
			FindViewById<Button>(Resource.Id.buttonQ).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("Q");
			};
			FindViewById<Button>(Resource.Id.buttonW).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("W");
			};
			FindViewById<Button>(Resource.Id.buttonE).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("E");
			};
			FindViewById<Button>(Resource.Id.buttonR).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("R");
			};
			FindViewById<Button>(Resource.Id.buttonT).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("T");
			};
			FindViewById<Button>(Resource.Id.buttonY).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("Y");
			};
			FindViewById<Button>(Resource.Id.buttonU).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("U");
			};
			FindViewById<Button>(Resource.Id.buttonI).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("I");
			};
			FindViewById<Button>(Resource.Id.buttonO).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("O");
			};
			FindViewById<Button>(Resource.Id.buttonP).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("P");
			};
			FindViewById<Button>(Resource.Id.buttonÁ).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("A");
			};
			FindViewById<Button>(Resource.Id.buttonS).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("S");
			};
			FindViewById<Button>(Resource.Id.buttonD).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("D");
			};
			FindViewById<Button>(Resource.Id.buttonF).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("F");
			};
			FindViewById<Button>(Resource.Id.buttonG).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("G");
			};
			FindViewById<Button>(Resource.Id.buttonH).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("H");
			};
			FindViewById<Button>(Resource.Id.buttonJ).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("J");
			};
			FindViewById<Button>(Resource.Id.buttonK).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("K");
			};
			FindViewById<Button>(Resource.Id.buttonL).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("L");
			};
			FindViewById<Button>(Resource.Id.buttonMore).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("&");
			};
			FindViewById<Button>(Resource.Id.buttonSpace).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition(" ");
			};
			FindViewById<Button>(Resource.Id.buttonZ).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("Z");
			};
			FindViewById<Button>(Resource.Id.buttonX).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("X");
			};
			FindViewById<Button>(Resource.Id.buttonC).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("C");
			};
			FindViewById<Button>(Resource.Id.buttonV).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("V");
			};
			FindViewById<Button>(Resource.Id.buttonB).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("B");
			};
			FindViewById<Button>(Resource.Id.buttonN).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("N");
			};
			FindViewById<Button>(Resource.Id.buttonM).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("M");
			};
			FindViewById<Button>(Resource.Id.buttonOne).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("1");
			};
			FindViewById<Button>(Resource.Id.buttonTwo).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("2");
			};
			FindViewById<Button>(Resource.Id.buttonThree).Click += (s, e) =>
			{
				InsertTextOnCorrectPosition("3");
			};

		}

		/// <summary>
		/// Inserts at the cursor and moves it one place on, which fits because every caller passes
		/// a single character: "ADDAS" with the cursor at 2 and "I" gives "ADIDAS" with the cursor
		/// at 3.
		/// </summary>
		private void InsertTextOnCorrectPosition(string textToInsert)
		{
			SoundHandler.Play(SoundHandler.Sounds.Click);
			var start = _answer.SelectionStart;
			_answer.Text = _answer.Text.Insert(start, textToInsert);
			_answer.SetSelection(start + 1);
		}

		/// <summary>
		/// Last answer sent to analytics, used to skip repeated submissions of the same text.
		/// </summary>
		private string _lastEntered = string.Empty;
		/// <summary>
		/// Grades the typed title, updates the counters and feedback, then logs the attempt. Called
		/// from the check button and from the Enter key through KeyListener.
		/// </summary>
		public void HandleTextEntered()
		{
			string enteredTitle = _input.Text;
			string answerFeedback = string.Empty;

			// A result other than the three handled cases leaves answerFeedback empty and changes
			// no counter.
			switch (Logo.IsTitleCorrect(enteredTitle))
			{
				case Logo.CorrectEntered.False:
					answerFeedback = "false";
					_answerFeedback.Visibility = ViewStates.Visible;
					_answerFeedback.SetImageResource(Resource.Drawable.badanswer);
					SoundHandler.Play(SoundHandler.Sounds.Failed);

					Config.FalseTitlesEntered++;
					Config.Save();
					
					break;
				case Logo.CorrectEntered.Correct:
					// Adds 10 to the lifetime earned total, then marks the logo resolved, records
					// the answer with the player and disables input so the same logo cannot be
					// graded again here.
					Config.TotalCoinsEarned += 10;
					answerFeedback = "true";
					Config.Save();

					SoundHandler.Play(SoundHandler.Sounds.OK);
					//no need for feedback image, completion message follows
					LevelHandler.MarkMovieResolved(_level, _logoID);
					PlayerHandler.Instance.InsertCorrectAnswer();
					_checkButton.Enabled = false;
					_input.Enabled = false;

					MessageBox.ShowLogoCompletedMessageBox(this, _isTablet);

					break;
				case Logo.CorrectEntered.Almost:
					answerFeedback = "almost";
					_answerFeedback.Visibility = ViewStates.Visible;
					_answerFeedback.SetImageResource(Resource.Drawable.nearlyanswer);
					SoundHandler.Play(SoundHandler.Sounds.Failed);

					Config.AlmostTitlesEntered++;
					Config.Save();

					break;
			}

			// Runs after any outcome, so each counter change above is written out.
			Storage.Flush();
			
			//track user input
			if (enteredTitle != _lastEntered) //no double entries please
			{
				_lastEntered = enteredTitle;

				// The typed text is lowercased before it is sent, so entries that differ only in
				// case share one value.
				Analytics.TrackEvent(_trackingId, new Dictionary<string, string>() 
				{ 
					{ "IsCorrect", answerFeedback },				
					{ "UserEntered", enteredTitle.ToLower()}
				});
			}
		}
	}

	//subclass to override the KeyboardListener
	public class TouchListener : Java.Lang.Object, View.IOnTouchListener
	{
		/// <summary>
		/// Consumes every touch on the answer field.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			return true;
		}
	}

	//subclass to override the KeyboardListener
	public class KeyListener : Java.Lang.Object, View.IOnKeyListener
	{
		readonly Question _activity;
		AudioManager _audio;

		public KeyListener(Question activity)
		{
			_activity = activity;
			_audio = (AudioManager)activity.GetSystemService(Context.AudioService);
		}


		/// <summary>
		/// Only key-down events are handled, each then reports true. Key-up events and all other
		/// keys return false and get the default handling.
		/// </summary>
		public bool OnKey(View v, Keycode keyCode, KeyEvent e)
		{
			// Enter submits the answer the same way the check button does.
			if (e.Action == KeyEventActions.Down && keyCode == Keycode.Enter)
			{
				_activity.HandleTextEntered();
				return true;
			}
			else if (e.Action == KeyEventActions.Down && keyCode == Keycode.VolumeDown)
			{
				// The volume keys adjust the music stream, which the game sounds are expected to
				// use, on key down only as Enter does, and returning true stops the default handling.
				_audio.AdjustStreamVolume(Android.Media.Stream.Music, Adjust.Lower, VolumeNotificationFlags.ShowUi);
				return true;
			}
			else if (e.Action == KeyEventActions.Down && keyCode == Keycode.VolumeUp)
			{
				_audio.AdjustStreamVolume(Android.Media.Stream.Music, Adjust.Raise, VolumeNotificationFlags.ShowUi);
				return true;
			}
			else return false;
		}
	}
}
