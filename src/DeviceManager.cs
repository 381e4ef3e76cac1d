/*
 * Reads the device model and system memory size once, on the first Init or isDevice call, and
 * flags a device as low-end if it has under 850 MB of memory or matches one exact model string.
 */
using UnityEngine;
using System;

/// <summary>
/// 设备管理器
/// </summary>
public class DeviceManager : SimpleSingleton<DeviceManager>{
    public string deviceModel;
    public int systemMemorySize;

    public bool isLowerDevice = false;

    private bool _init = false;

    public void Init() {
        if (_init) {
            return;
        }

        _init = true;

        deviceModel = SystemInfo.deviceModel;
        systemMemorySize = SystemInfo.systemMemorySize;

        Debug.Log(systemMemorySize);

        isLowerDevice = systemMemorySize < 850 || deviceModel.Equals("HTC HTC HTL22");
    }

    public bool isDevice(string _str) {
        Init();

        return deviceModel.Equals(_str);
    }
}
