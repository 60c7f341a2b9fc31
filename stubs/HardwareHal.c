/*
 * Stand-in for the vendor's HardwareHal.dll, the laptop's hardware layer that
 * 002_OSDwpf/src/OSDwpf/Hardware.cs calls. It drives no device: the Wi-Fi radio, microphone,
 * screen brightness, volume and refresh rate are kept in memory. Each call returns 1 for
 * success and 0 for failure.
 */
#include <string.h>

#ifdef _WIN32
#define HAL_API __declspec(dllexport)
#else
#define HAL_API
#endif

#define HOTKEY_BRIGHTNESS_DOWN 641
#define HOTKEY_BRIGHTNESS_UP 642
#define HOTKEY_VOLUME_MUTE 644
#define HOTKEY_VOLUME_DOWN 645
#define HOTKEY_VOLUME_UP 646
#define SCREEN_LEVEL_MAX 10
#define VOLUME_MAX 100
#define VOLUME_STEP 2

/* 0 is on and 1 is off, for the radio and the microphone. */
static int wifi_status = 0;
static int mic_status = 0;
static int screen_level = 5;
static int volume_value = 50;
/* 0 is muted. */
static int volume_status = 1;
static int frequency = 60;

HAL_API int SetWifi(int *status)
{
    wifi_status = wifi_status == 0 ? 1 : 0;
    *status = wifi_status;
    return 1;
}

HAL_API int QueryWifiStatus(int *status)
{
    *status = wifi_status;
    return 1;
}

HAL_API int SetMic(int *status)
{
    mic_status = mic_status == 0 ? 1 : 0;
    *status = mic_status;
    return 1;
}

HAL_API int MicInit(int *status)
{
    *status = mic_status;
    return 1;
}

HAL_API int SetScreen(int *level, int hotkey)
{
    if (hotkey == HOTKEY_BRIGHTNESS_DOWN)
    {
        if (screen_level > 0)
            screen_level--;
    }
    else if (hotkey == HOTKEY_BRIGHTNESS_UP)
    {
        if (screen_level < SCREEN_LEVEL_MAX)
            screen_level++;
    }
    else
    {
        return 0;
    }
    *level = screen_level;
    return 1;
}

HAL_API int SetVolume(int *status, int *value, int hotkey)
{
    if (hotkey == HOTKEY_VOLUME_MUTE)
    {
        volume_status = volume_status == 0 ? 1 : 0;
    }
    else if (hotkey == HOTKEY_VOLUME_DOWN)
    {
        volume_value = volume_value > VOLUME_STEP ? volume_value - VOLUME_STEP : 0;
    }
    else if (hotkey == HOTKEY_VOLUME_UP)
    {
        volume_value = volume_value < VOLUME_MAX - VOLUME_STEP ? volume_value + VOLUME_STEP : VOLUME_MAX;
    }
    else
    {
        return 0;
    }
    *status = volume_status;
    *value = volume_value;
    return 1;
}

HAL_API int GetMachineInfo(char *machine)
{
    strcpy(machine, "PASCAL");
    return 1;
}

HAL_API int ChangeFrequency(int *after, int *before)
{
    *before = frequency;
    frequency = frequency == 60 ? 90 : 60;
    *after = frequency;
    return 1;
}
