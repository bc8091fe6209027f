/*
 * Base for a left/right menu option. A subclass fills index, optionListLength, stringList and
 * optionally valueList and delimeter, then calls base.Start. StartInit finds the arrow objects
 * next to this object and its Prev/Next children, then draws the label. Previous and Next move the
 * index by one within 0..optionListLength, call the subclass Save, redraw, and reselect
 * parentGameobject at the end of the frame. The label is the localized stringList entry, followed
 * by the delimiter and the localized valueList entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

using TMPro;

using UnityEngine.UI;

public abstract class Option : MonoBehaviour
{
	/// <summary>
	/// Must contain Selected/Label and DeSelected/Label children. It is reselected after every
	/// step.
	/// </summary>
	public GameObject parentGameobject;
	
	[HideInInspector]
	public int index;
	
	[HideInInspector]
	public int optionListLength;
	
	[HideInInspector]
	public List<string> stringList;

	[HideInInspector]
	public List<string> valueList;
	
	/// <summary>
	/// Found under the parent's Selected and DeSelected children; UpdateArrows shows or hides them.
	/// </summary>
	private GameObject lArrow_Selected;
	private GameObject rArrow_Selected;
	private GameObject lArrow_DeSelected;
	private GameObject rArrow_DeSelected;
	
	private GameObject PreviousOptionObject;
	private GameObject NextOptionObject;

	[HideInInspector]
	public string delimeter = string.Empty;
	
	public virtual void Start()
	{
		StartInit();
	}
	
	public abstract void Save();
	
	public void StartInit()
	{
		lArrow_Selected = transform.parent.Find( "Selected/LArrow" ).gameObject;
		rArrow_Selected = transform.parent.Find( "Selected/RArrow" ).gameObject;
		
		lArrow_DeSelected = transform.parent.Find( "DeSelected/LArrow" ).gameObject;
		rArrow_DeSelected = transform.parent.Find( "DeSelected/RArrow" ).gameObject;
		
		PreviousOptionObject = transform.Find( "Prev" ).gameObject;
		NextOptionObject = transform.Find( "Next" ).gameObject;
		
		// The label is drawn immediately, so index and the lists must be ready before base.Start
		// is called.
		UpdateOptionTextAndArrows();
	}
	
	public IEnumerator WaitToSetSelectedGameObject()
	{
		// Selection changes only after the current frame has finished.
		yield return new WaitForEndOfFrame();
		
		EventSystem.current.SetSelectedGameObject( parentGameobject, null );
	}
	
	public virtual void Previous()
	{
		// At index 0 nothing changes and nothing is saved, but the display is still redrawn.
		if( index > 0 )
		{
			index--;
			Save();

		    UpdateOptionTextAndArrows();
		}
		else if( index == 0 )
		{
			UpdateOptionTextAndArrows();
		}

		StartCoroutine( WaitToSetSelectedGameObject() );
	}
	
	public virtual void Next()
	{
		// At the top index nothing is saved. The redraw below runs only when that top index is
		// also 0.
		if( index < optionListLength )
		{
			index++;
			Save();

		    UpdateOptionTextAndArrows();
		}
		else if( index == 0 )
		{
			UpdateOptionTextAndArrows();
		}

		StartCoroutine( WaitToSetSelectedGameObject() );
	}
	
	public virtual void UpdateOptionTextAndArrows()
	{
		string theValue = string.Empty;
		// With no valueList, theValue stays empty and the label is just the stringList entry plus
		// delimeter.
		if( valueList != null && valueList.Count > 0 ) theValue = Localization.getString( valueList[index] );
		
		Transform selectedTransform = parentGameobject.transform.Find( "Selected/Label" );
		// A UI Text label is tried first, then a TextMeshPro one. If neither exists, that label is
		// left unchanged.
		Text selectedText = selectedTransform.GetComponent<Text>();
		
		if( selectedText != null )
		{
			selectedText.text = Localization.getString( stringList[index] ) + delimeter + theValue;
		}
		else
		{
			TextMeshPro selectedText3D = selectedTransform.GetComponent<TextMeshPro>();
			
			if( selectedText3D != null )
			{
				selectedText3D.text = Localization.getString( stringList[index] ) + delimeter + theValue;
			}
		}
		
		Transform deSelectedTransform = parentGameobject.transform.Find( "DeSelected/Label" );
		Text deSelectedText = deSelectedTransform.GetComponent<Text>();
		
		if( deSelectedText != null )
		{
			deSelectedText.text = Localization.getString( stringList[index] ) + delimeter + theValue;
		}
		else
		{
			TextMeshPro dSelectedText3D = deSelectedTransform.GetComponent<TextMeshPro>();
			
			if( dSelectedText3D != null )
			{
				dSelectedText3D.text = Localization.getString( stringList[index] ) + delimeter + theValue;
			}
		}
		
		UpdateArrows();
	}
	
	public void UpdateArrows()
	{
		// There are four cases. At 0 with more entries, only the right side shows. With a single
		// entry (0 is also the last index), nothing shows. At the last index, only the left side
		// shows. Otherwise both sides show.
		if( index == 0 && index != optionListLength )
		{
			lArrow_Selected.SetActive(false);
			lArrow_DeSelected.SetActive(false);
			rArrow_Selected.SetActive(true);
			rArrow_DeSelected.SetActive(true);
			
			PreviousOptionObject.SetActive( false );
			NextOptionObject.SetActive( true );
		}
		else if( index == 0 && index == optionListLength )
		{
			lArrow_Selected.SetActive(false);
			lArrow_DeSelected.SetActive(false);
			rArrow_Selected.SetActive(false);
			rArrow_DeSelected.SetActive(false);
			
			PreviousOptionObject.SetActive( false );
			NextOptionObject.SetActive( false );
		}
		else if( index == optionListLength )
		{
			lArrow_Selected.SetActive(true);
			lArrow_DeSelected.SetActive(true);
			rArrow_Selected.SetActive(false);
			rArrow_DeSelected.SetActive(false);
			
			PreviousOptionObject.SetActive( true );
			NextOptionObject.SetActive( false );
		}
		else
		{
			lArrow_Selected.SetActive(true);
			lArrow_DeSelected.SetActive(true);
			rArrow_Selected.SetActive(true);
			rArrow_DeSelected.SetActive(true);
			
			PreviousOptionObject.SetActive( true );
			NextOptionObject.SetActive( true );
		}
	}
}
