/*
 * Holds an injected HttpClient and sets its base address to a fixed API root on construction.
 */
using System;
using System.Net.Http;

namespace Shared.Client.Network;

public class RestApiClient
{
    private readonly HttpClient _httpClient;

    public RestApiClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
        _httpClient.BaseAddress = new Uri("https://swapi.dev/api/");
    }
}
