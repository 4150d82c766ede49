/*
 * Creates an HttpWebRequest for the given URI when constructed and stores it without sending it.
 */
using System.Net;
using UnityEngine;

public class testHttp
{
    HttpWebRequest hwr;
    public testHttp(string uri)
    {
        hwr =(HttpWebRequest) WebRequest.Create(uri);
    }
}
