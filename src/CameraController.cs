/*
 * Turns raw mouse movement into two accumulated angles, rotationX for yaw and rotationY for pitch,
 * which NewPlayerController copies onto the body and head each physics step. Each frame Update
 * pushes the newest input pair onto a sliding history. MouseFilter then averages that history with
 * decaying weights, scales the result by Sensitivity and clamps it. A listener added in Start and
 * removed in OnDestroy keeps Sensitivity matched to the settings.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A simple, effective FPS camera rotation script
/// </summary>
public class CameraController : MonoBehaviour
{
    public float Sensitivity = 1f;
    public float X_Clamp = 79;
    public float m_weightModifier = 0.25f;
    private const int HISTORY_BUFFER_SIZE = 16;
    private float[] m_filtered = new float[2];
    /// <summary>
    /// Holds pairs side by side: even indexes are X, odd indexes are Y, and indexes 0–1 hold the
    /// newest frame.
    /// </summary>
    private float[] m_history = new float[HISTORY_BUFFER_SIZE * 2];

	
	public float smooth;
	public float rotationY;
	public float rotationX;
	public float mouseX;
	public float mouseY;

    private UnityAction applySensitivity;

	void Awake()
    {        
		rotationX = transform.localRotation.y;
	}

    void Start()
    {
        ClearBuff();
        // Maps the stored setting to a multiplier, so the default 0.2 gives 3 + 2.4 = 5.4. The
        // delegate is kept in a field so OnDestroy can remove the same instance.
        SettingsManager.mouseSensChange.AddListener(applySensitivity = () => { Sensitivity = 3 + (SettingsManager.tMouseSens * 12f); });
        SettingsManager.mouseSensChange.Invoke();
    }

    void OnDestroy()
    {
        SettingsManager.mouseSensChange.RemoveListener(applySensitivity);
    }

	void Update()
    {
		if (GameConf.InputActive) {
			mouseX = Input.GetAxis("Mouse X");
			mouseY = -Input.GetAxis("Mouse Y");
			// Starts at 15, which is HISTORY_BUFFER_SIZE - 1, and walks downward so each pair is
			// copied before it is overwritten; changing the constant means changing this number
			// too.
			for (int i = 15; i > 0; --i) {
				m_history[i*2] = m_history[(i-1)*2];
				m_history[(i * 2) + 1] = m_history[((i-1) * 2) + 1];
			}
			m_history[0] = mouseX;
			m_history[1] = mouseY;
			MouseFilter();
		} else {mouseX = mouseY = 0f; ClearBuff();}
	}

    private void ClearBuff() {
        for (int i = 0; i < HISTORY_BUFFER_SIZE * 2; i++) {
            m_history[i] = 0f;
        }
    }

    private void MouseFilter()
    {
        float x = 0.0f;
        float y = 0.0f;
        float n = 0.0f;
       

        float d = 1.0f;
        // With the default modifier the weights run 1, 0.25, 0.0625 and so on, and n sums them to
        // about 1.333. A single frame of input 1 after a still history therefore filters to about
        // 0.75.
        for (int i = 0; i < HISTORY_BUFFER_SIZE; i++)
        {
            x += m_history[i * 2] * d;
            y += m_history[i * 2 + 1] * d;
            n += 1.0f * d;

            d *= m_weightModifier;
        }

        m_filtered[0] = x / n;
        m_filtered[1] = y / n;

        float old_rotX = rotationX;
        float old_rotY = rotationY;

        rotationX += m_filtered[0] * Sensitivity;
        rotationY += m_filtered[1] * Sensitivity;

        // Averaging with the previous angle halves the step. With old 10, filtered 1 and
        // Sensitivity 5.4, the angle first becomes 15.4 and then 12.7.
        rotationX = (rotationX + old_rotX) * 0.5f;
        rotationY = (rotationY + old_rotY) * 0.5f;

        Vector2 clamped_rotations = ClampMouse(rotationX, rotationY);
        rotationX = clamped_rotations.x;
        rotationY = clamped_rotations.y;
    }

    private Vector2 ClampMouse(float x, float y)
    {        
        // Pitch is limited to ±X_Clamp, 79 by default. Yaw is not wrapped by modulo: any value
        // over 360 jumps to 0 and any value below 0 jumps to 360, so the overshoot is dropped.
        y = Mathf.Clamp(y, -X_Clamp, X_Clamp);
        //Для того чтоб доворот камеры был плавный и при резанном развороте не выполнялся флип. Скрывает эффект "дерганья" экрана при врвщении мышью.
        if (x > 360)
        {
            x = 0;
        }
        else if (x < 0)
        {
            x = 360;
        }

        return new Vector2(x, y);
    }
}
