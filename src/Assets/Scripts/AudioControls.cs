using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

/* Script for controlling all sound for the game.
 * Sound effects that are played globally are handled here. 
 * Music is also cycled from here. */
public class AudioControls : MonoBehaviour {
  /* levelInt is an int to determine what act the player is in.
   * This is used for transitioning music based on current location*/
  int levelInt;
  string levelName;
  string levelNameStripped; //also used for above level determination.
  AudioSource introSource; //the intro music is from the intro level.
  AudioSource Act1Source; //The background music for act 1
  AudioSource Act2Source;
  AudioSource Act3Source;
  AudioSource fireworkSource;
  AudioSource achievementSource;
  AudioSource boss1Source; //The music for the boss levels
  AudioSource bounceSource;
  void Start() {
    // Keeps this object, and the coroutines it runs, alive across scene loads. This lets
    // OnLevelWasLoaded below see every level change, and fades that are already running are not
    // cut off.
    DontDestroyOnLoad (this);

    //grab each AudioSource attached to this object, one per track or sound
    AudioSource[] allAudioSources = (GetComponents<AudioSource>());
    // The index follows the order of the AudioSource components on this object, not the act order:
    // Act3 is third and Act2 is seventh. At least eight sources are needed or this throws.
    introSource = allAudioSources [0];
    Act1Source = allAudioSources [1];
    Act3Source = allAudioSources [2];
    fireworkSource = allAudioSources [3];
    achievementSource = allAudioSources [4];
    boss1Source = allAudioSources [5];
    Act2Source = allAudioSources [6];
    bounceSource = allAudioSources [7];
  }
  void Update() {
  }
  //play a sound from the SFX, such as the firework goal, etc.
  public void PlaySound(string sound) {
    // Only these three names play anything; any other string is ignored.
    if (sound == "firework") {
      fireworkSource.Play ();
    }
    if (sound == "bounce") {
      bounceSource.Play ();
    }
    if (sound == "achievement") {
      achievementSource.Play ();
    }
  }
  /* This area is for fading out all music that is currently playing,
   * for example when a level is completed. */

  public void FadeAllFast() {
    // Sources already at volume 0 are skipped, so a silent track is not pushed back up to 0.7 by
    // the first fade step. Act 1 and Act 2 use the one second fade, the others the 2.5 second one.
    if(introSource.volume > 0){
      fadeOut (introSource);
    }
    if(Act1Source.volume > 0){
      fadeOutFast (Act1Source);
    }
    if(Act2Source.volume > 0){
      fadeOutFast( Act2Source);
    }
    if(Act3Source.volume > 0){
      fadeOut(Act3Source);
    }
    if (boss1Source.volume > 0) {
      fadeOut (boss1Source);
    }
  }
  //we determine what level name it is, and based on that level, will queue up the appropriate music
  void OnLevelWasLoaded() {
    levelName = Application.loadedLevelName;
    levelNameStripped = string.Empty;
    Regex regexObj = new Regex(@"(([0-9]\.*)*[0-9])");
    // Every run of digits, including dots between digits, is appended in order. A name whose digit
    // runs are "2" and "3" gives "23". A run that keeps its dot will not parse as an int.
    foreach (Match match in regexObj.Matches(levelName))
    {
      levelNameStripped = levelNameStripped + match.Groups[1].Value;
    }
    //Levels 1 - 14 are Act 1
    //Levels 20 - 24 are Act 2
    //Levels 30 - 34 are Act 3
    levelName = Application.loadedLevelName;
    // If there are no digits or the parse fails, levelInt becomes 0, which matches no range below,
    // so the music is left as it is.
    int.TryParse (levelNameStripped, out levelInt);
    // Within each act range only the listed levels start a track: 1-14, 20-24 and 30-34 start the
    // act music, and 15, 25 and 35 start the boss music. The other numbers in a range, such as
    // 16-19, only fade out.
    if (levelInt >= 1 & levelInt <= 19) {
      //fade out
      if(introSource.volume > 0){
        fadeOut (introSource);
      }
      if(Act2Source.volume > 0){
        fadeOutFast( Act2Source);
      }
      if(Act3Source.volume > 0){
        fadeOut(Act3Source);
      }
      if (boss1Source.volume > 0) {
        fadeOut (boss1Source);
      }
      //fade in:
      if (levelInt >= 1 & levelInt <= 14) {
        fadeIn (Act1Source);
      }
      if (levelInt == 15) {
        fadeIn (boss1Source);
      }
    }
    if (levelInt >= 20 & levelInt <= 29) {
      //fade out
      if(introSource.volume > 0){
        fadeOut (introSource);
      }
      if(Act1Source.volume > 0){
        fadeOutFast (Act1Source);
      }
      if(Act3Source.volume > 0){
        fadeOut(Act3Source);
      }
      if (boss1Source.volume > 0) {
        fadeOut (boss1Source);
      }
      //fade in:
      if (levelInt >= 20&levelInt <= 24) {
        fadeIn (Act2Source);
      }
      if (levelInt == 25) {
        fadeIn (boss1Source);
      }
    }
    if (levelInt >= 30 & levelInt <= 39) {
      //fade out
      if(introSource.volume > 0){
        fadeOut (introSource);
      }
      if(Act1Source.volume > 0){
        fadeOutFast (Act1Source);
      }
      if(Act2Source.volume > 0){
        fadeOutFast( Act2Source);
      }
      if(Act3Source.volume > 0){
        fadeOut(Act3Source);
      }
      if (boss1Source.volume > 0) {
        fadeOut (boss1Source);
      }
      if (introSource.volume > 0) {
        fadeOut (introSource);
      }
      //fade in:
      if (levelInt >= 30&levelInt <= 34) {
        fadeIn (Act3Source);
      }
      if (levelInt == 35) {
        fadeIn (boss1Source);
      }
    }

  }
  /* fadeOut and fadeIn handle the audio whether there is a music change or if a boss level is coming into view.
   * These are all rough, linear steps of the sound alteration.
   */
  void fadeOut (AudioSource fadeOutSource){
    // Each step is its own coroutine that sets an absolute volume at its delay, from 0.7 at 0.5 s
    // down to 0 at 2.5 s. The track keeps playing at volume 0, which the volume > 0 checks treat
    // as stopped.
    StartCoroutine(delayedAudioFade(0.5f,0.7f, fadeOutSource));
    StartCoroutine(delayedAudioFade(0.75f, 0.6f, fadeOutSource));
    StartCoroutine(delayedAudioFade(1f, 0.5f, fadeOutSource));
    StartCoroutine(delayedAudioFade(1.25f, 0.4f, fadeOutSource));
    StartCoroutine(delayedAudioFade(1.5f, 0.3f, fadeOutSource));
    StartCoroutine(delayedAudioFade(1.75f, 0.2f, fadeOutSource));
    StartCoroutine(delayedAudioFade(2.0f, 0.1f, fadeOutSource));
    StartCoroutine(delayedAudioFade(2.5f, 0.0f, fadeOutSource));
  }
  /// <summary>
  /// Same steps as fadeOut, squeezed into one second.
  /// </summary>
  void fadeOutFast (AudioSource fadeOutSource){
    StartCoroutine(delayedAudioFade(0.1f,0.7f, fadeOutSource));
    StartCoroutine(delayedAudioFade(0.2f, 0.6f, fadeOutSource));
    StartCoroutine(delayedAudioFade(0.3f, 0.5f, fadeOutSource));
    StartCoroutine(delayedAudioFade(0.4f, 0.4f, fadeOutSource));
    StartCoroutine(delayedAudioFade(0.5f, 0.3f, fadeOutSource));
    StartCoroutine(delayedAudioFade(0.6f, 0.2f, fadeOutSource));
    StartCoroutine(delayedAudioFade(0.8f, 0.1f, fadeOutSource));
    StartCoroutine(delayedAudioFade(1f, 0f, fadeOutSource));
  }

  void fadeIn (AudioSource fadeInSource){
    // Playback starts 2 s in, after a fast fade has ended and as a slow one reaches 0.1. Volume
    // then climbs from 0.3 to 0.7 at 3.5 s, the level that fadeOut steps down from.
    StartCoroutine(delayedStartPlayer(2f,fadeInSource));
    StartCoroutine(delayedAudioFadeIn(2f,0.3f, fadeInSource));
    StartCoroutine(delayedAudioFadeIn(2.25f,0.35f, fadeInSource));
    StartCoroutine(delayedAudioFadeIn(2.5f,0.4f, fadeInSource));
    StartCoroutine(delayedAudioFadeIn(2.75f, 0.5f, fadeInSource));
    StartCoroutine(delayedAudioFadeIn(3f, 0.55f, fadeInSource));
    StartCoroutine(delayedAudioFadeIn(3.25f, 0.6f, fadeInSource));
    StartCoroutine(delayedAudioFadeIn(3.5f, 0.7f, fadeInSource));
  }
  /// <summary>
  /// Later fades do not cancel the steps already queued for a source; when two fades overlap,
  /// whichever step fires last sets the volume.
  /// </summary>
  IEnumerator delayedAudioFade(float delay, float fadeAmount, AudioSource fadeOutSource){
    yield return new WaitForSeconds(delay);
    fadeOutSource.volume = fadeAmount; 
  }
  IEnumerator delayedAudioFadeIn(float delay, float fadeAmount, AudioSource fadeInSource){
    yield return new WaitForSeconds(delay);
    fadeInSource.volume = fadeAmount; 
  }
  IEnumerator delayedStartPlayer(float delay, AudioSource startSource){
    yield return new WaitForSeconds(delay);
    startSource.Play (); 
  }
}
