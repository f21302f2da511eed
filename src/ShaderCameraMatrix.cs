/*
 * Before this camera culls, publishes its camera-to-world and world-to-camera matrices as global
 * shader values.
 */
using UnityEngine;

public class ShaderCameraMatrix : MonoBehaviour {
    void OnPreCull()
    {
        Shader.SetGlobalMatrix("_Camera2World", camera.cameraToWorldMatrix);
        Shader.SetGlobalMatrix("_World2Camera", camera.worldToCameraMatrix);
    }
}
