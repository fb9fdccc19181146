/*
 * Drives a break-apart effect for a picture made of Rigidbody2D pieces whose names are "m_" plus
 * an integer. Initialize clones the material, applies the texture and freezes every piece as
 * kinematic and sleeping. Run triggers the Animator, a state hook calls BreakEffect to drop the
 * pieces in name order over about BreakSecond, and another hook calls BreakFinish to destroy the
 * object. _StartEffect ramps the material's _Gray and then _White values from 0 to 1, and when
 * examFlag is set every value is forced to 1.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

using System;
using System.Collections;
using System.Collections.Generic;

namespace TORVATRA.Game.Touken.Effect.BreakEffect
{
    public class BreakEffectBehaviour : TORVATRAMonoBehaviour
    {
        private Rigidbody2D[] parts;
        public float GravityScale;

        [SerializeField]
        private Material CharacterMaterial;
        private float BreakSecond = 1.2f;
        void Awake()
        {
            // Pieces are frozen as soon as the object loads, so nothing falls before the break
            // starts.
            parts = GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < parts.Length; ++i)
            {
                sleepRig(parts[i]);
            }
            
        }

        void StartEffect()
        {
            StartCoroutine(_StartEffect());
        }

        IEnumerator _StartEffect()
        {
            float max = 15.0f;
            // i runs from 0 to 15 inclusive, which is 16 frames, and because max is a float i /
            // max gives 0, 1/15, and so on up to exactly 1.
            for (int i = 0; i <= max; i++)
            {
                float val = i / max;
				if ( ToukenAppServerRequest.examFlag ) {
					val = 1.0f;
				}
                CharacterMaterial.SetFloat("_Gray", val);
                yield return 0;
            }

            yield return new WaitForSeconds(0.7f);
            
            max = 15.0f;
            for (int i = 0; i <= max; i++)
            {
                float val = i / max;
				if ( ToukenAppServerRequest.examFlag ) {
					val = 1.0f;
				}
                CharacterMaterial.SetFloat("_White", val);
                yield return 0;
            }
        }

        public void Initialize(Texture texture, Shader grayShader, Shader whiteShader)
        {
            // Cloning the serialized material keeps the grey and white values set here and in the
            // ramps on this instance only, not on the shared asset.
            CharacterMaterial = Instantiate(CharacterMaterial) as Material;
			if ( ToukenAppServerRequest.examFlag ) {
				CharacterMaterial.SetFloat("_Gray", 1.0f);
				CharacterMaterial.SetFloat("_White", 1.0f);
			} else {
	            CharacterMaterial.SetFloat("_Gray", 0.0f);
		        CharacterMaterial.SetFloat("_White", 0.0f);	
			}
            CharacterMaterial.mainTexture = texture;
            foreach (MeshRenderer renderer in GetComponentsInChildren<MeshRenderer>())
            {
                renderer.material = CharacterMaterial;
            }

            // Gathers the pieces again and applies GravityScale, which only takes effect once
            // fallRig turns kinematic off.
            parts = GetComponentsInChildren<Rigidbody2D>();
            for ( int i=0; i<parts.Length; ++i)
            {
                sleepRig(parts[i]);
                parts[i].gravityScale = this.GravityScale;
            }
        }


        public void BreakEffect()
        {
            StartCoroutine(_BreakEffect());

        }

        IEnumerator _BreakEffect()
        {

            float time = 0;
            while (true)
            {
                int wakeCount = 0;
                // time grows by parts.Length per BreakSecond, so with 20 pieces and BreakSecond
                // 1.2 it reaches 10 after 0.6 s, by which point pieces m_0 to m_10 have been
                // released.
                time += parts.Length * Time.deltaTime / BreakSecond;
                for (int i = 0; i < parts.Length; ++i)
                {
                    if (parts[i] == null)
                        continue;

                    if (parts[i].IsSleeping()== false)
                        continue;

                    // A piece name that is not "m_" followed by an integer makes int.Parse throw.
                    int index = int.Parse(parts[i].name.Replace("m_", string.Empty));
                    if (index > time)
                        continue;

                    fallRig(parts[i]);
                    wakeCount++;

                }

                if (wakeCount == parts.Length)
                {
                    break;
                } 

                yield return null;
            }

           
        }

        void fallRig(Rigidbody2D rig)
        {
            rig.WakeUp();
            rig.isKinematic = false;

            // A Rigidbody2D takes only x and y of this vector, so z is dropped and the push is
            // ±1000 sideways and 0 to 100 upward.
            float x = UnityEngine.Random.Range(-1000f, 1000f);
            float y = UnityEngine.Random.Range(0f, 100f);
            float z = UnityEngine.Random.Range(-1000f, 1000f);
			
            rig.AddForce(new Vector3( x, y, z ) );
        }

        void sleepRig(Rigidbody2D rig)
        {
            rig.Sleep();
            // Being kinematic and asleep keeps the piece still under gravity and collisions until
            // fallRig reverses both.
            rig.isKinematic = true;
        }

        //アニメーション再生
        public void Run()
        {
            GetComponent<Animator>().SetTrigger("Start");
        }

        public void BreakFinish()
        {
            Destroy(gameObject);
        }
    }
}
