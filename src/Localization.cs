using UnityEngine;

public class Localization : MonoBehaviour
{
	CCText ctext;
	Animator _animator;

	void Start ()
	{
		ctext=gameObject.GetComponent<CCText>();
		_animator=GetComponent<Animator>();

		// The system language is taken at the first start only, so a language picked on the flags
		// stays when the next scene loads. English is the fallback for any system language other
		// than Russian, English or German.
		if (!Global.language_set) {
			Global.language_set=true;
			Global.Select_Language=1;

			if (Application.systemLanguage == SystemLanguage.Russian)
				Global.Select_Language = 0;

			if (Application.systemLanguage == SystemLanguage.English)
				Global.Select_Language = 1;
		
			if (Application.systemLanguage == SystemLanguage.German)
				Global.Select_Language = 2;
		}

		if (gameObject.name=="control")
			ctext.Text = Global.str_control[Global.Select_Language];

		if (gameObject.name=="control_android")
			ctext.Text = Global.str_control_androind[Global.Select_Language];

	}

	void set_language (int id)
	{
		// The language changes only while the left button is held, but the animation plays on
		// every hover frame.
		if (Input.GetMouseButton(0))
			Global.Select_Language=id;
		
		_animator.Play(Animator.StringToHash("lagune"));
	}

	void OnMouseOver ()
	{
		if (gameObject.name=="ru")
			set_language(0);
		
		if (gameObject.name=="en")
			set_language(1);
		
		if (gameObject.name=="de")
			set_language(2);

	}

	// Update is called once per frame
	void Update ()
	{
		// Rewritten every frame so a language change shows at once.
		if (gameObject.name=="выбор языка")
			ctext.Text = Global.str_language_selection[Global.Select_Language];

		if (gameObject.name=="выбор языка тень")
			ctext.Text = Global.str_language_selection[Global.Select_Language];

	}
}
