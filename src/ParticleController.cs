/*
 * Scales a particle emitter's emission by a smoothed quantity, switching its GameObject on when
 * quantity goes positive and off once the target is zero or below and no particles remain.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
	bool _active;
	public bool active
	{
		get { return _active; }
		set {
			if (_active != value) {
				_active = value;
				gameObject.SetActive(_active);
			}
		}
	}

	ParticleEmitter _emitter;
	float _minEmission;
	float _maxEmission;

	public float quantityFade = 1;
	floatFollow _quantityFollow = new floatFollow();
	public float quantity
	{
		get { return _quantityFollow.target; }
		set {
			_quantityFollow.target = value;
			if (_quantityFollow.target > 0) active = true;
		}
	}

	protected void Awake ()
	{
		_emitter = GetComponent<ParticleEmitter>();
		_minEmission = _emitter.minEmission;
		_maxEmission = _emitter.maxEmission;
	}

	protected void Update ()
	{
		_quantityFollow.Update(quantityFade * CTime.instance.deltaTime);
		// With a base emission of 10 to 20 and a followed value of 0.5, emission becomes 5 to 10.
		_emitter.minEmission = _minEmission * _quantityFollow.value;
		_emitter.maxEmission = _maxEmission * _quantityFollow.value;
		if (_quantityFollow.target <= 0 && _emitter.particleCount <= 0) active = false;
	}
}
