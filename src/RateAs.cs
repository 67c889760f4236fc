/*
 * Drives a five-star rating panel. RateAsButton lights the first n stars, then opens a feedback
 * email for ratings below 4 or a market: store URL for the bundle otherwise. For one specific
 * company name it instead opens a separate store URL for every rating. GetEmail finds the feedback
 * address by looking up the lowercased, trimmed company name in a lazily built static dictionary,
 * then maps the index through a switch; unknown names return an empty string. OnDisable turns all
 * five stars back off.
 */
using UnityEngine;
using System.Collections.Generic;

public class RateAs : MonoBehaviour
{
	public GameObject[] starsOn;
	public GameObject[] starsOff;
	/// <summary>
	/// Shared by all instances and built on the first GetEmail call; maps a normalized company name
	/// to a switch index.
	/// </summary>
	static Dictionary<string, int> companyNumbers ;

	/// <summary>
	/// Overwritten in Awake by GetEmail; RateAsButton calls GetEmail again instead of reading this
	/// field.
	/// </summary>
	string email = "feedback.h@mail.example";
	void OnDisable()
	{
		// Uses indices 0 to 4, so both star arrays need at least five entries.
		for (int i= 0; i<5; i++)
		{
			starsOn[i].SetActive(false);
			starsOff[i].SetActive(true);
		}
	}

	void Awake()
	{
		email = GetEmail();
	}

	string GetEmail()
	{
		string s = Application.companyName;

		// Trim removes only outer whitespace, so a company name with inner spaces matches no key
		// and yields an empty string.
		s = s.ToLower().Trim();
		Debug.Log("Get email s: " + s);
		
		if (s != null)
		{
			int state;
			
			if (companyNumbers == null)
				companyNumbers = new Dictionary<string, int>(18) {
					{"mobilehero",0
					}
					,
					{"gamesarcade",1
					}
					,
					{"mypocketgames",2
					}
					,
					{"triggerteam",3
					}
					,
					{"playmechanics",4
					}
					,
					{"brosgames",5
					}
					,
					{"clickbangplay",6
					}
					,
					{"lanridor",7
					}
					,
					{"taigagames",8
					}
					,
					{"bigmadgames",9
					}
					,
					{"cartoonworldgames",10
					}
					,
					{"pixelisland",11
					}
					,
					{"supersportteam",12
					}
					,
					{"worldofcubes",13
					}
					,
					{"wildanimalslife",14
					}
					,
					{"lifesimgames",15
					}
					,
					{"goreality",16
					}
					,
					{"wonderanimals",17}
				};
			
			// A name not in the dictionary goes to the else branch and returns string.Empty,
			// leaving the mailto link with no recipient.
			if (companyNumbers.TryGetValue(s, out state))
			{
				switch (state)
				{

				case 0:
					s = "feedback.a@mail.example";
					break;
					
				case 1:
					s = "feedback.b@mail.example";
					break;
					
				case 2:
					s = "feedback.c@mail.example";
					break;
					
				case 3:
					s = "feedback.d@mail.example";
					break;
					
				case 4:
					s = "feedback.e@mail.example";
					break;
					
				case 5:
					s = "feedback.f@mail.example";
					break;
					
				case 6:
					s = "feedback.g@mail.example";
					break;
					
				case 7:
					s = "feedback.h@mail.example";
					break;
					
				case 8:
					s = "support@publisher-i.example";
					break;
					
				case 9:
					s = "feedback.j@mail.example";
					break;
					
				case 10:
					s = "feedback.k@mail.example";
					break;
					
				case 11:
					s = "feedback.l@mail.example";
					break;
					
					
				case 12:
					s = "feedback.m@mail.example";
					break;
					
				case 13:
					s = "feedback.n@mail.example";
					break;
					
				case 14:
					s = "feedback.o@mail.example";
					break;
					
				case 15:
					s = "feedback.p@mail.example";
					break;
					
				case 16:
					s = "feedback.q@mail.example";
					break;
					
				case 17:
					s = "feedback.r@mail.example";
					break;
				default:
					s = string.Empty;
					break;
				}
			}
			else
			{
				s = string.Empty;
			}
		}
		
		return s;
	}

	public void RateAsButton(int n)
	{
		// Expects n from 0 to 5. For example, n = 3 turns stars 0 to 2 on and stars 3 to 4 off.
		for (int i= 0; i<n; i++)
		{
			starsOn[i].SetActive(true);
			starsOff[i].SetActive(false);
		}
		
		for (int i= n; i<5; i++)
		{
			starsOn[i].SetActive(false);
			starsOff[i].SetActive(true);
		}

		if(Application.companyName != "Amazing Games" && Application.companyName != "AmazingGames")
		{
			// Ratings 1 to 3 open a prefilled email with the product name as subject and the
			// rating in the body; ratings 4 and 5 open the store page for the bundle identifier.
			if (n < 4)
			{
				Application.OpenURL("mailto:" + GetEmail() + "?subject=" + Application.productName + "&body=I rate this game at " + n);
			}
			
			
			else
			{
				Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
			}
		}
		//Amazon application
		else
		{
			// Reached only for the excluded company name, in either spelling: every rating opens
			// this store URL, and no email is sent.
			Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + Application.bundleIdentifier);
		}
	}
}
