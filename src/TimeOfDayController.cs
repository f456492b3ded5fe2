/*
 * Advances the game state's clock while the game is not paused, and drives a directional light's
 * rotation and the ambient light from that clock. startSpinning must be called first: it sets the
 * day length from minutesForFullDay and turns the light to match the saved time. Until then, and
 * after reset, Update does nothing and getCurrentTime returns 0. Ambient brightness is full at the
 * start of the cycle, falls linearly to dark at its halfway point, and rises back.
 */
using UnityEngine;

public class TimeOfDayController : MonoBehaviour
{
    public Light directionalLight;
    public int minutesForFullDay;

    private int totalDaySeconds;
    private float totalHourSeconds;
    private Quaternion initialRotation;
    private Vector3 rotationVector = new Vector3(0.0f, 1.0f, 0.0f);
    private Color ambientColor = new Color(0.5268166f, 0.6422049f, 0.8235294f);
    private GameState gameState;

    void Start ()
    {
        initialRotation = directionalLight.transform.rotation;
        RenderSettings.ambientLight = ambientColor;
    }
    
    void Update()
    {
        if(gameState != null && !Settings.getInstance().paused)
        {
            // The clock wraps at one full day of seconds.
            gameState.currentTime = (gameState.currentTime + Time.deltaTime) % totalDaySeconds;

            // Degrees for this frame, so the light turns 360 degrees over one day.
            float increment = Time.deltaTime * 360 / totalDaySeconds;
            directionalLight.transform.Rotate(rotationVector, increment);
            
            float halfDaySeconds = totalDaySeconds * 0.5f;
            float moddedCurrentTime = (gameState.currentTime + halfDaySeconds) % totalDaySeconds;
            float moddedMidpointAdvance = moddedCurrentTime - halfDaySeconds;
            // Example with minutesForFullDay 24 (1440 s): at time 0 the ratio is 0 and light is 1;
            // at 720 it is -1 and light is 0; at 1080 it is -0.5 and light is 0.5.
            float ratio = moddedMidpointAdvance / halfDaySeconds;

            float lightLevel = 0.0f;

            if (ratio < 0.0f)
            {
                lightLevel = 1.0f + ratio;
            }
            else if(ratio <= 1.0f)
            {
                lightLevel = 1.0f - ratio;
            }

            RenderSettings.ambientLight = ambientColor * lightLevel;
        }
    }

    public void startSpinning(GameState gameState)
    {
        totalDaySeconds = minutesForFullDay * 60;
        totalHourSeconds = totalDaySeconds / 24.0f;
        this.gameState = gameState;
        float rotateAmount = gameState.currentTime / totalDaySeconds * 360.0f;
        directionalLight.transform.rotation = initialRotation;
        directionalLight.transform.Rotate(rotationVector, rotateAmount);
    }

    public void reset()
    {
        this.gameState = null;
    }

    public float getCurrentTime()
    {
        if (gameState != null)
        {
            // Adding 12 hours makes the start of the cycle read as 12:00; with 60-second hours,
            // time 1080 gives (1080 + 720) / 60 = 30, which wraps to 6.0.
            return ((gameState.currentTime + (totalHourSeconds * 12.0f)) / totalHourSeconds) % 24.0f;
        }
        return 0.0f;
    }

    public string getCurrentTimeString()
    {
        float currentTime = getCurrentTime();

        int hours = (int) currentTime;
        
        float hourRatio = currentTime % 1.0f;
        int minutes = (int) (hourRatio * 60.0f);

        // Minutes are zero-padded, so 7.05 hours gives 0.05 * 60 = 3 minutes and shows "7:03".
        string minutesText = (minutes < 10 ? "0" : string.Empty) + minutes;

        return hours + ":" + minutesText;
    }
}
