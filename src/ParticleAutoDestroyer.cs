using UnityEngine;

public class ParticleAutoDestroyer : MonoBehaviour {

    ParticleSystem[] Particles;

	// Use this for initialization
	void Start () {

        // Children are collected once in Start; particle systems added later are not included.
        Particles = GetComponentsInChildren<ParticleSystem>();    // 이펙트 입자 배열을 참조
    }
	
	// Update is called once per frame
	void Update () {
        foreach (ParticleSystem particle in Particles)
        {
            if (particle.IsAlive())
                return;
        }

        Destroy(gameObject);
    }
}
