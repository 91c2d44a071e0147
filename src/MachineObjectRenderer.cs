/*
 * Paints one part of a machine object. MachineObject's Render methods call the matching method on
 * every part, and each one sets a shader and a color.
 */
using UnityEngine;

public class MachineObjectRenderer : MonoBehaviour
{
    private Color baseColor;
    private Color alphaColor;
    private Shader baseShader;
    private Shader transparentShader;
    public bool DoNotAllowTransparent;
    public bool DoNotAllowClear;

	// Use this for initialization
    void Start()
    {
       
    }

	// Update is called once per frame
	void Update ()
    {
	
	}

    public void RenderNormal()
    {
        renderer.material.shader = baseShader;
        renderer.material.color = baseColor;
    }

    public void RenderTransparent()
    {
        // Parts flagged DoNotAllowTransparent go fully clear instead, and parts with both flags
        // keep whatever look they had.
        if (DoNotAllowTransparent)
        {
            if (!DoNotAllowClear)
            {
              RenderClear();
            }
        }
        else
        {
            renderer.material.shader = transparentShader;
            renderer.material.color = alphaColor;
        }
    }

    public void RenderClear()
    {
        // Color.clear has zero alpha, and it is applied under the transparent shader.
        renderer.material.shader = transparentShader;
        renderer.material.color = Color.clear;
    }

    public void RenderHighlight()
    {
        renderer.material.shader = baseShader;
        // Red, cyan and blue mark the hovered, locked and locked-and-hovered looks in
        // MachineObject's selection modes.
        renderer.material.color = Color.red;
    }

    public void RenderLocked()
    {
        renderer.material.shader = baseShader;
        renderer.material.color = Color.cyan;
    }

    public void RenderLockedHighlight()
    {
        renderer.material.shader = baseShader;
        renderer.material.color = Color.blue;
    }
    
}
