using System.Media;

namespace BumbleBee {
  /// <summary>
  /// Plays the system sounds when Settings.makeSounds is on.
  /// </summary>
  public class Sound {
    public static void OK() {
      if(Settings.makeSounds) SystemSounds.Asterisk.Play();
    }

    public static void Error() {
      if(Settings.makeSounds) SystemSounds.Hand.Play();
    }
  }
}
