using UnityEngine;
using FMODUnity;
using FMOD.Studio;
using UnityEngine.Rendering;
namespace CyneTro
{
    /// <summary>
    /// Pulses the Volume weight on a fixed BPM grid read from the FMOD timeline and swaps the music
    /// event by the current area's enemy count.
    /// </summary>
    public class SyncLightingWithTempoMarkers : MonoBehaviour
    {
        public Volume volume;                         // Reference to the Volume component
        private FMOD.Studio.EventInstance musicInstance;  // FMOD Studio Event for music playback
        private float bpm = 144f;                            // BPM of the music
        private bool isStrobeActive = false;
        private float nextMarkerTime = 0f;            // Track the next tempo marker time
        // --------- MAXIMUM VIGNETTE VALUE ----------
        // EXPLAIN: The vignette intensity on our Volume when strobe effect is active (on the beat.)
        public float maxVignetteWeight = 1.0f;
        // --------- AUDIO VALUE ----------
        // EXPLAIN: The volume of our music.
        public float musicVolume = 0.35f;
        // --------- MINIMUM VIGNETTE VALUE ----------
        // EXPLAIN: The vignette intensity on our Volume when strobe effect is NOT active (off the beat.)
        public float minVignetteWeight = 0.0f;
        // Timeline position used as the base for the tempo markers
        private float tempoMarkerTime = 0f;
        /// <summary>
        /// Compared with the next frame's position to detect a loop.
        /// </summary>
        private float lastMusicTime = 0f;  // To track the last music time for detecting loop restarts
                                           // Number of active enemies in the current area
        public int numberOfEnemies = 0;
        // Array of FMOD events for music and SFX
        [Header("Event Reference")]
        public FMODUnity.EventReference[] enemyMusicEvents;  // Array to store your FMOD events
        private FMODUnity.EventReference currentEvent; // Current FMOD event being played
        void Start()
        {
            // Initialize the first FMOD event (e.g., music playback)
            currentEvent = enemyMusicEvents[0];  // Start with the first event in the array
            musicInstance = RuntimeManager.CreateInstance(currentEvent);
            musicInstance.start(); // Start the music event
            if (volume != null && volume.profile != null)
            {
                // Set initial weights
                volume.weight = minVignetteWeight;
            }
            else
            {
                Debug.LogError("Volume or Volume Profile is missing!");
            }
            tempoMarkerTime = GetTempoMarkerTime(); // Capture the time of the first tempo marker
            // The first toggle waits one full beat from the captured position: at 144 BPM that is
            // 60 / 144 ≈ 0.417 s.
            nextMarkerTime = tempoMarkerTime + (60f / bpm); // Calculate the first marker time
            // Initialize music volume
            SetMusicVolume(musicVolume);
        }
        void OnDestroy()
        {
            musicInstance.stop(STOP_MODE.ALLOWFADEOUT);
            musicInstance.release();
        }
        void Update()
        {
            // Get the current music playback time from FMOD
            float currentMusicTime = GetCurrentMusicTime();
            // Check if the music has restarted (loop detection)
            if (currentMusicTime < lastMusicTime)
            {
                // Music has looped, recalculate tempo marker and next marker time
                tempoMarkerTime = GetTempoMarkerTime();
                nextMarkerTime = tempoMarkerTime + (60f / bpm);  // Reset the first marker
            }
            lastMusicTime = currentMusicTime;  // Update the last music time
                                               // Check if it's time to trigger the strobe effect
            if (currentMusicTime >= nextMarkerTime)
            {
                TriggerStrobeEffect();
                // Advances by half a beat, so at 144 BPM the next toggle lands 60 / 288 ≈ 0.208 s
                // later and the vignette flips on and off within each beat.
                nextMarkerTime += 60f / (bpm * 2);  // Twice per beat
            }
            // Update the music volume
            SetMusicVolume(musicVolume);
            SetFMODEventBasedOnEnemies();  // Adjust based on the number of enemies
        }
        void TriggerStrobeEffect()
        {
            // Set the Vignette weight to create a strobe-like effect
            if (volume != null)
            {
                if (isStrobeActive)
                {
                    // Increase the vignette weight when the beat is on
                    volume.weight = maxVignetteWeight;
                }
                else
                {
                    // Revert to a lower weight when off the beat
                    volume.weight = minVignetteWeight;
                }
            }
            // The flag flips after the weight is set, so the first trigger applies the minimum
            // weight and the second applies the maximum.
            isStrobeActive = !isStrobeActive;
        }
        void SetMusicVolume(float volumeLevel)
        {
            if (musicInstance.isValid())
            {
                // Set the FMOD event's volume
                musicInstance.setVolume(volumeLevel);
            }
        }
        /// <summary>
        /// Does nothing until AreaManager has a current area. Zero enemies is counted as one, so it
        /// falls in the under-15 band.
        /// </summary>
        void SetFMODEventBasedOnEnemies()
        {
            if(!AreaManager.I.curAreaobj) return;
            numberOfEnemies = AreaManager.I.curAreaobj.allActiveEnemies.Count;   
            if(numberOfEnemies < 1) numberOfEnemies = 1; 
            FMODUnity.EventReference newEvent = currentEvent;  // Placeholder for the new event
            // Adjust the event based on the number of enemies
            if (numberOfEnemies >= 30 && numberOfEnemies <= 50)
            {
                newEvent = enemyMusicEvents[0];
            }
            else if (numberOfEnemies > 25 && numberOfEnemies <= 30)
            {
                newEvent = enemyMusicEvents[1];
            }
            else if (numberOfEnemies > 20 && numberOfEnemies <= 25)
            {
                newEvent = enemyMusicEvents[2];
            }
            else if (numberOfEnemies > 15 && numberOfEnemies <= 20)
            {
                newEvent = enemyMusicEvents[3];
            }
            else if (numberOfEnemies < 15)
            {
                newEvent = enemyMusicEvents[4];
            }
            // Only switch if the new event is different from the current one
            if(!newEvent.Equals(currentEvent))
            {
                if(musicInstance.isValid())
                {
                    musicInstance.stop(STOP_MODE.ALLOWFADEOUT);
                    musicInstance.release();
                }
                currentEvent = newEvent;
                musicInstance = RuntimeManager.CreateInstance(currentEvent);
                musicInstance.start();  // Start the new event
            }   
        }
        // Get the current music playback time from FMOD
        float GetCurrentMusicTime()
        {
            // Position arrives in milliseconds. For example, 1500 ms returns 1.5 s.
            int position = 0;
            musicInstance.getTimelinePosition(out position); // Get current position in milliseconds
            return position / 1000f;  // Convert milliseconds to seconds
        }
        // Retrieve the current timeline position as the tempo marker time
        float GetTempoMarkerTime()
        {
            int tempoMarkerPosition = 0;
            musicInstance.getTimelinePosition(out tempoMarkerPosition);  // Get current position in milliseconds
            return tempoMarkerPosition / 1000f;  // Convert milliseconds to seconds
        }
    }
}
