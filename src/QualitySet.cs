using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
/// <summary>
/// Chooses the graphics quality from the saved preference, the device class
/// and a GPU blacklist, and lets the user switch between high and low settings.
/// </summary>
public class QualitySet : MonoBehaviour {


    /// <summary>
    /// Null is never set in this file; SetNext and ResetQuality do nothing for it.
    /// </summary>
    public enum QualityVal {High, Low, Null}
    
    
    public static QualitySet instance;
    public static QualityVal currentQuality;
    
    public UILabel Label;
    public Camera RenderNull;
    
    
    
    private List<GameObject> DisableOnLow = new List<GameObject>();
    
    private static string QUAL_PARAM = "QualSet";
    
    /// <summary>
    /// Blacklist link is parameter in keychain because the keychain object
    /// is created before this
    /// </summary>
    private static string BL_GPU_KEY = "BLGPU";
    
    /// <summary>
    /// Default web address and blacklist parameter
    /// </summary>
	private static string CLOUD_BL_LINK = "http://deviceinfo.example/FETCH_GPU_LIST.php";
    public string DefaultGPUBlacklist; /// Hard coded defaults
    
    /// Initialize
    public void Awake()
    {
        instance = this;
        
		if(UtilScript.isShittyDevice()) 
        {
            Debug.Log("Using larger fixed time step for weak devices");
            // 0.05 s gives 20 physics steps per second instead of the usual 50, trading accuracy
            // for CPU.
            Time.fixedDeltaTime = .05f;
        }
    }
    
    
    /// Called every creation, initialize singletons
    private void Start()
    {
        
        // Seeds the blacklist only on first run; later runs keep the stored value until
        // UpdateGPUList overwrites it.
        if (!KeychainPrefs.HasKey(BL_GPU_KEY))
            KeychainPrefs.SetString(BL_GPU_KEY, DefaultGPUBlacklist);
        
        UpdateLabels();
        
        // Saved 0 means low and any other number means high, matching SetQualityToLow and
        // SetQualityToHigh.
        if (!KeychainPrefs.HasKey(QUAL_PARAM)) //No existing set quality
        {
            if (UtilScript.isShittyDevice())
            {
                UtilScript.Log("Setting quality LOW because isShitty");
                SetQualityToLow();
            }
            else
            {
                UtilScript.Log("Setting quality HIGH because NOT isShitty");
                SetQualityToHigh();
            }
        }
        else if (KeychainPrefs.GetInt(QUAL_PARAM) == 0)
        {
            UtilScript.Log("Setting quality LOW because PREF SET TO 0");
            SetQualityToLow();
        }
        else
        {
            UtilScript.Log("Setting quality HIGH because PREF SET TO 1 ");
            SetQualityToHigh();
        }
        
        // Runs to completion before the next line because it never yields before its end, so it
        // already forces low quality on a blacklisted GPU.
        StartCoroutine(UpdateGPUList());
        
        // A blacklisted GPU always ends at low quality, even if the player had saved high.
        if(CheckGPU())
        {
            UtilScript.Log("This Device Contains a blacklisted GPU");
            SetQualityToLow();
            
        }
        else
        {
            UtilScript.Log("This GPU is not blacklisted");
        }
    }
    
    
    private void OnEnable()
    {   
        UpdateLabels();
    }
    
    public void AddToDisableOnLow(GameObject go)
    {
        if (go != null && !DisableOnLow.Contains(go))
            DisableOnLow.Add(go);

        // Late registrants are hidden at once if low quality is already active.
        if (currentQuality == QualityVal.Low)
        {
            // go may be null here, in which case this line throws.
            Renderer gorend = go.GetComponent<Renderer>();
            if (gorend != null) 
            {
                gorend.enabled = false;
            }
        }
    }
    
    public void ClearDisableOnLow()
    {
        DisableOnLow.Clear();
    }
    
    
    /// Updates the Quality Label/Selector depending on the value of
    /// currentQuality Property
    private void UpdateLabels()
    {   
        if (Label != null && currentQuality == QualityVal.High)
        {
            SetLabel("Quality: High");
        }
        else if (Label != null && currentQuality == QualityVal.Low)
        {
            SetLabel("Quality: Low");
        }
    }
    
    /// Set the quality to any non-active quality, go to next one at least
    public void SetNext(GameObject sender)
    {
        // Going down is immediate; going up asks for confirmation because high may not run on the
        // device.
        if(currentQuality == QualityVal.High)
        {
            SetQualityToLow();
			Dialog.Instance.ShowOk("Graphics Quality", "Low settings activated!", String.Empty, null);
			
        }
        else if (currentQuality == QualityVal.Low)
        {
            Dialog.Instance.ShowYesNo("Graphics Quality", "Activate High Settings? May not be supported by your device.",
           								"YES",   // Yes Str
            							"NO",   // No Str
										() =>
						                {
											SetQualityToHigh(); //YES
										},
										null,
										true
                			);
        }
    }
    /// Coroutine for updating the blacklisted gpu ids into the keychainprefs
    /// the prefs object must have blacklisted bpu ids for default value
    



    internal IEnumerator UpdateGPUList()
    {
        // Replaces the stored blacklist with the game parameter value, discarding any default
        // seeded in Start.
        KeychainPrefs.SetString(BL_GPU_KEY, (String)GameParameters.GPUBlacklist);
        
        UtilScript.Log("GPU Blacklist Information:"+(String)GameParameters.GPUBlacklist);

        if(CheckGPU()) 
        {
            UtilScript.Log("This Device Contains a blacklisted GPU");
            SetQualityToLow();
        }
        else
        {
            UtilScript.Log("This GPU is not blacklisted");
        }
        yield break;
    }
    
    /// Check if the current gpu id, exists in blacklist, if so return true
    /// false otherwise
    internal bool CheckGPU()
    {
        // Don't bother checking if the blacklist is not set!
        if (KeychainPrefs.HasKey(BL_GPU_KEY))
        {
            String bl_key = KeychainPrefs.GetString(BL_GPU_KEY);
            // Entries are separated by '|'; each entry is a space-separated set of words.
            String[] bl_vals = bl_key.Split(new char[] {'|'});


            // Example: name "Adreno 200", vendor "Qualcomm" and version "OpenGL ES 2.0" give
            // "ADRENO 200 QUALCOMM OPENGL ES 2.0".
            String check = SystemInfo.graphicsDeviceName +" "+SystemInfo.graphicsDeviceVendor+" "+SystemInfo.graphicsDeviceVersion;
            check = check.ToUpper();
            for (int i = 0; i < bl_vals.Length; i++)
            {                                             
                // Blank entries are skipped, or their empty words would match every GPU.
                if (RemoveWhitespace(bl_vals[i]).Length == 0) continue;
                bl_vals[i] = bl_vals[i].ToUpper();
                String[] contains = bl_vals[i].Split(new char[]{' '});
                
                // An entry matches only if every one of its words appears somewhere in the check
                // string, in any order.
                Boolean sub_gpu_is_blacklisted = true; //All values in contains[] must exist in the lis
                for(int j = 0; j < contains.Length; j++)
                {
                    contains[j] = RemoveWhitespace(contains[j]);
                    if (check.Contains(contains[j]) == false)
                    {
                        sub_gpu_is_blacklisted = false;
                    }
                }

                if (sub_gpu_is_blacklisted == true)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private string RemoveWhitespace(string input)
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder(input.Length);
        for (int i = 0; i < input.Length; i++) {
            if (!System.Char.IsWhiteSpace(input, i)) {
                result.Append(input[i]);
            }
        }

        return result.ToString();
    }
    
    private void SetQualityToLow()
    {
        UtilScript.Log("    quality set to LOW");
        currentQuality = QualityVal.Low;
        SetLabel("Quality: Low");
        PostEffectManager.instance.SetPostProcess(false);
        RenderSettings.fog = false;
        
        for (int i = 0;i < DisableOnLow.Count;i++)
        {
            if (DisableOnLow[i] != null)
            {
                Renderer gorend = DisableOnLow[i].GetComponent<Renderer>();
                if (gorend != null)
                    gorend.enabled = false;
            }
        }
        
        // Persists the choice so the next Start restores it without redetecting.
        KeychainPrefs.SetInt(QUAL_PARAM, 0);

    }
    
    private void SetQualityToHigh()
    {
        UtilScript.Log("    quality set to HIGH");
        // Called before currentQuality changes, so a missing PostEffectManager throws while the
        // old quality is still recorded.
        PostEffectManager.instance.SetPostProcess(true);
        currentQuality = QualityVal.High;
        SetLabel("Quality: High");
        RenderSettings.fog = true;
        
        for (int i = 0;i < DisableOnLow.Count;i++)
        {
            if (DisableOnLow[i] != null)
            {
                Renderer gorend = DisableOnLow[i].GetComponent<Renderer>();
                if (gorend != null)
                    gorend.enabled = true;
            }
        }
        
        KeychainPrefs.SetInt(QUAL_PARAM, 1);
    }


    public void SetRenderNull()
    {
        // Disables every camera; ResetQuality restores them through the current quality setting.
        PostEffectManager.instance.SetGlobal(false);
        
        if (RenderNull != null)
            RenderNull.enabled = true; //Will show nothing
    }

    public void ResetQuality()
    {
        if (RenderNull != null)
            RenderNull.enabled = false;
        
        if (currentQuality == QualityVal.Low)
        {
            SetQualityToLow();
        }
        else if (currentQuality == QualityVal.High)
        {
            SetQualityToHigh();
        }
    }
    ///Set the label on the screen to the current screen
    private void SetLabel(string text)
    {
        if (null == Label) return;
        
        Label.text = text;
    }
}
