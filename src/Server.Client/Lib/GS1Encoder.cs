/*
 * Wraps a JavaScript encoder object reached through JS interop. Init must run first, because it
 * creates the object every other method calls; it also calls init there and disables validation 1.
 * TryParse normalises a scanned string and tries it as a data string, then as an AI data string,
 * returning the HRI lines from the first attempt that yields any.
 */
using Microsoft.JSInterop;
using System;
using System.Text.Json;
using System.Threading.Tasks;

namespace Server.Client.Lib
{
    public class GS1Encoder
    {
        IJSRuntime _jsRuntime;
        public GS1Encoder(IJSRuntime JSRuntime)
        {
            _jsRuntime = JSRuntime;
        }

        private IJSObjectReference _jsGS1Encoder;

        public async Task Init()
        {
            _jsGS1Encoder = await _jsRuntime.InvokeAsync<IJSObjectReference>("GS1Module.createEncoder");

            await _jsGS1Encoder.InvokeVoidAsync("init");
            await SetValidationEnabled(1, false);
        }
        public async Task SetValidationEnabled(int validation, bool enabled) => await _jsGS1Encoder.InvokeVoidAsync("setValidationEnabled", validation, enabled);

        public async Task SetDataStr(string dataStr) => await _jsGS1Encoder.InvokeVoidAsync("setDataStr", dataStr);
        public async Task<bool> TrySetDataStr(string dataStr) => await _jsGS1Encoder.InvokeAsync<bool>("trySetDataStr", dataStr);

        public async Task SetAiDataStr(string aiDataStr) => await _jsGS1Encoder.InvokeVoidAsync("setAiDataStr", aiDataStr);
        public async Task<bool> TrySetAiDataStr(string aiDataStr) => await _jsGS1Encoder.InvokeAsync<bool>("trySetAiDataStr", aiDataStr);


        public async Task<string[]> GetHRI() => await _jsGS1Encoder.InvokeAsync<string[]>("getHRI");

        public async Task<string[]> TryParse(string str)
        {
            // Char 29 is the ASCII group separator. For "01A^B" GS "10C", stray '^' are dropped,
            // so dataStr becomes "^01AB^10C" and aiDataStr "01AB10C".
            string dataStr = "^" + str.Replace('^'.ToString(), string.Empty).Replace((char)29, '^');
            string aiDataStr = str.Replace('^'.ToString(), string.Empty).Replace(((char)29).ToString(), string.Empty);

            // A successful set with an empty HRI result falls through to the next attempt; if both
            // fail, an empty array is returned.
            if (await TrySetDataStr(dataStr))
            {
                var r = await GetHRI();
                if (r.Length > 0)
                    return r;
            }
            if (await TrySetAiDataStr(aiDataStr))
            {
                var r = await GetHRI();
                if (r.Length > 0)
                    return r;
            }

            return [];
        }

    }
}
