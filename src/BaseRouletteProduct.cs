/*
 * Loads roulette lots from the text asset at Resources path text/RouletteProduct when the
 * component starts. Each lot element under the Products root becomes a RouletteProduct in a
 * private list.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class BaseRouletteProduct : MonoBehaviour
{

    private List<RouletteProduct> rProduct;
	  // Use this for initialization
	  void Start () 
      {
          rProduct = new List<RouletteProduct>();
          parseXml();
	  }
	
	void parseXml() 
        {
            TextAsset textAsset = ( TextAsset ) Resources.Load ("text/RouletteProduct", typeof (TextAsset));
			XmlDocument xmldoc = new XmlDocument (); 
			// With no resolver, external entities and DTDs referenced by the XML are not fetched.
			xmldoc.XmlResolver = null;
			xmldoc.LoadXml (textAsset.text);
			foreach (XmlNode node            in xmldoc.ChildNodes)
			{
                if (node.Name == "Products")
                {
                    foreach (XmlNode node2 in node.ChildNodes)
                    {
                        if (node2.Name == "lot")
                        {
                            string itemName = node2.Attributes["iD"].Value;
                            string rew = node2.Attributes["reward"].Value;
                            // A lot missing iD, reward or count throws here or above, because the
                            // attribute indexer returns null. A count that is not numeric throws
                            // FormatException.
                            int Amount = Convert.ToInt32(node2.Attributes["count"].Value);
 
                            RouletteProduct itamInStore = new RouletteProduct(itemName, rew, Amount);
                            rProduct.Add(itamInStore);
                        }
                    }
                }
					
			}
        
        }

    // Update is called once per frame
    void Update()
    {
    }

    
}
