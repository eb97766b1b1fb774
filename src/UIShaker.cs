/*
 * Jitters a UI element around its starting anchored position using Perlin noise on unscaled time.
 * It shakes every frame while continuous is set, or for a timed burst started by Shake. A burst
 * suspends continuous shaking and ends by snapping back to the start position.
 */
using System.Collections;
using UnityEngine;

public class UIShaker : MonoBehaviour
{
    [SerializeField]
    private float shakeIntensity = 5f;

    [SerializeField]
    private float shakeSpeed = 30f;

    [SerializeField]
    private bool continuous = true;

    private RectTransform rectTransform;
    private Vector2 originalPosition;
    private float noiseOffsetX;
    private float noiseOffsetY;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        originalPosition = rectTransform.anchoredPosition;

        // Генерируем разные смещения для каждой оси
        noiseOffsetX = Random.Range(0f, 100f);
        noiseOffsetY = Random.Range(0f, 100f);
    }

    void Update()
    {
        if (!continuous)
            return;

        ApplyShake();
    }

    public void Shake(float duration = 0.5f, float intensity = -1)
    {
        // Only a positive intensity replaces shakeIntensity, and the new value stays after the
        // burst, so it also affects later continuous shaking.
        if(intensity>0)
            shakeIntensity = intensity;
        StartCoroutine(ShakeCoroutine(duration));
    }

    private void ApplyShake()
    {
        // Перлин-шум для каждой оси с разными смещениями
        float offsetX = (Mathf.PerlinNoise(Time.unscaledTime * shakeSpeed, noiseOffsetX) * 2 - 1) * shakeIntensity;
        // PerlinNoise returns roughly 0 to 1, and *2-1 maps that to about -1 to 1 times intensity.
        // With intensity 5, a sample of 0.75 gives an offset of 2.5.
        float offsetY = (Mathf.PerlinNoise(noiseOffsetY, Time.unscaledTime * shakeSpeed) * 2 - 1) * shakeIntensity;

        rectTransform.anchoredPosition = originalPosition + new Vector2(offsetX, offsetY);
    }

    private IEnumerator ShakeCoroutine(float duration)
    {
        // Turns off continuous shaking during the burst, then puts back the value it had.
        bool wasContinuous = continuous;
        continuous = false;

        float elapsed = 0f;

        while (elapsed < duration)
        {
            ApplyShake();
            // Elapsed time is unscaled, so a burst lasts duration real seconds even while the game
            // is paused.
            elapsed += Time.unscaledDeltaTime;
            yield return null;
        }

        rectTransform.anchoredPosition = originalPosition;
        continuous = wasContinuous;
    }

    // Метод для сброса позиции
    public void ResetPosition()
    {
        rectTransform.anchoredPosition = originalPosition;
    }
}
