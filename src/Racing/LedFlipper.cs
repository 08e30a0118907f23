/*
 * Plays Textures as a looping flipbook on the renderer's shared material, one pass per
 * CycleTimeSec, and shifts the material's texture offset by UShiftPerCycle and VShiftPerCycle each
 * time the frame index wraps back down.
 */
using UnityEngine;

namespace Racing
{
    class LedFlipper : MonoBehaviour
    {
        public MeshRenderer TargetMaterialInstance;

        public Texture2D[] Textures;

        public float CycleTimeSec = 5.0f;

        public float UShiftPerCycle;
        public float VShiftPerCycle = 0.25f;

        float timeElapsed = 0.0f;

        int prevFrameIndex = -1;

        public void Update()
        {
            this.timeElapsed += Time.deltaTime;

            // Fractional cycle position times the last index, rounded: 5 textures over a 5 s cycle
            // at 2.6 s gives 0.52 × 4 = 2.08, so frame 2.
            int currFrameIndex = Mathf.RoundToInt(((this.timeElapsed / this.CycleTimeSec) - Mathf.Floor(this.timeElapsed / this.CycleTimeSec)) * (this.Textures.Length - 1));
            if (this.prevFrameIndex != currFrameIndex)
            {
                if (currFrameIndex < this.prevFrameIndex)
                {
                    Vector2 offset = this.TargetMaterialInstance.sharedMaterial.mainTextureOffset;
                    this.TargetMaterialInstance.sharedMaterial.mainTextureOffset = offset + new Vector2(UShiftPerCycle, VShiftPerCycle);
                }
                
                this.TargetMaterialInstance.sharedMaterial.mainTexture = this.Textures[currFrameIndex];
                this.prevFrameIndex = currFrameIndex;
            }
        }
    }
}
