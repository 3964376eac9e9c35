/*
 * Loads five sound files from the app's assets into separate MediaPlayer instances, one per value
 * of Sounds, and plays them on request. Initialize opens each asset, binds it to its player and
 * prepares every player, and only then marks loading as successful. Play starts the player for the
 * requested sound, but does nothing unless sound is enabled and Initialize finished without an
 * exception. Any failure during loading is logged and leaves playback silent.
 */
using System;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace LogoQuiz3DAndroid
{
    public class SoundHandler
    {
        public enum Sounds
        {
            OK,
            Failed,
            Click,
            AllCompleted,
            Coins
        }

        /// <summary>
        /// Checked on each Play call; Initialize sets it to true before loading, so it stays true
        /// even when loading fails.
        /// </summary>
        public static bool Enabled {get; set;}

        private static MediaPlayer _playerOK;
        private static MediaPlayer _playerClick;
        private static MediaPlayer _playerChing;
        private static MediaPlayer _playerFailed;
        private static MediaPlayer _playerAllCompleted;

        /// <summary>
        /// Becomes true only after all five players are prepared and the asset descriptors closed;
        /// any exception leaves it false.
        /// </summary>
        private static bool _soundsLoadedSuccess;

        public static void Initialize(Activity activity)
        {

            try
            {
                Enabled = true;
                var ok = activity.Assets.OpenFd("Sound/ok.mp3");
                var failed = activity.Assets.OpenFd("Sound/failed.wav");
                var allCompleted = activity.Assets.OpenFd("Sound/allcompleted.wav");

                var click = activity.Assets.OpenFd("Sound/click.mp3");
                var ching = activity.Assets.OpenFd("Sound/ching.wav");

                _playerOK = new MediaPlayer();
                _playerFailed = new MediaPlayer();
                _playerAllCompleted = new MediaPlayer();

                _playerClick = new MediaPlayer();
                _playerChing = new MediaPlayer();


                Log.Debug("sound","point 1");
                // Each player reads only its asset's region of the descriptor, from StartOffset
                // for Length bytes, because the descriptor refers to part of a larger packaged
                // file.
                _playerOK.SetDataSource(ok.FileDescriptor, ok.StartOffset, ok.Length);
                Log.Debug("sound", "point 2");
                _playerFailed.SetDataSource(failed.FileDescriptor, failed.StartOffset, failed.Length);
                Log.Debug("sound", "point 3");
                _playerAllCompleted.SetDataSource(allCompleted.FileDescriptor, allCompleted.StartOffset, allCompleted.Length);
                Log.Debug("sound", "point 4");

                _playerClick.SetDataSource(click.FileDescriptor, click.StartOffset, click.Length);
                Log.Debug("sound", "point 45");
                _playerChing.SetDataSource(ching.FileDescriptor, ching.StartOffset, ching.Length);
                Log.Debug("sound", "point 5");

                // Prepare blocks until a player can start, so preparing them all here means Play
                // never waits.
                _playerOK.Prepare();
                Log.Debug("sound", "point 6");
                _playerFailed.Prepare();
                Log.Debug("sound", "point 7");
                _playerAllCompleted.Prepare();
                Log.Debug("sound", "point 8");
                _playerClick.Prepare();
                _playerChing.Prepare();
                Log.Debug("sound", "point 9");

                // The descriptors are closed only after every player has been prepared.
                ok.Close();
                failed.Close();
                allCompleted.Close();
                click.Close();
                ching.Close();

                _soundsLoadedSuccess = true;
            }
            catch (Exception e)
            {
               Log.Debug("soundload error", e.Message);
            }
        }

        public static void Play(Sounds sound)
        {
            // Both checks are needed, since a failed load can leave players null or unprepared.
            if (Enabled && _soundsLoadedSuccess)
            {
                switch (sound)
                {
                    case Sounds.OK:
                        _playerOK.Start();
                        break;
                    case Sounds.Failed:
                        _playerFailed.Start();
                        break;
                    case Sounds.Click:
                        _playerClick.Start();
                        break;
                    case Sounds.AllCompleted:
                        _playerAllCompleted.Start();
                        break;
                    case Sounds.Coins:
                        _playerChing.Start();
                        break;
                }
            }
        }
    }
}
