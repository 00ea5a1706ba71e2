/*
 * Ready screen where Init shows the level target text with the tap hint, and FirstIn clears the
 * text and hides the hint.
 */
using UnityEngine;

public class ReadyRoot : BaseRoot {
	public UILabel contentLabel;//根据level显示不同的目标字符串
	public UILabel touchLabel;//点击屏幕以继续
	public void Init(string target_text)
	{
		//视图更新目标text
		contentLabel.text = target_text;
		//显示点击继续的label
		touchLabel.gameObject.SetActive (true);

	}
	public void FirstIn()
	{
		contentLabel.text=string.Empty;
		touchLabel.gameObject.SetActive (false);
	}
}
