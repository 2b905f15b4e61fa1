// Stand-in for the GS1 Barcode Syntax Engine's browser module: GS1Module.createEncoder() parses GS1 element strings into HRI lines.
(function () {
    // AI -> [fixed length, or 0 when variable; maximum length; numeric only]
    const ais = [
        [/^00$/, 18, 18, true], [/^0[123]$/, 14, 14, true], [/^10$/, 0, 20, false], [/^1[1-7]$/, 6, 6, true],
        [/^20$/, 2, 2, true], [/^2[12]$/, 0, 20, false], [/^235$/, 0, 28, false], [/^24[013]$/, 0, 30, false],
        [/^242$/, 0, 6, true], [/^25[0-5]$/, 0, 30, false], [/^30$/, 0, 8, true], [/^3[1-6]\d\d$/, 6, 6, true],
        [/^37$/, 0, 8, true], [/^39[0-3]\d$/, 0, 18, true], [/^394\d$/, 4, 4, true], [/^395\d$/, 6, 6, true],
        [/^40[013]$/, 0, 30, false], [/^402$/, 17, 17, true], [/^41[0-7]$/, 13, 13, true], [/^420$/, 0, 20, false],
        [/^421$/, 0, 12, false], [/^42[246]$/, 3, 3, true], [/^42[35]$/, 0, 15, true], [/^427$/, 0, 3, false],
        [/^7001$/, 13, 13, true], [/^7003$/, 10, 10, true], [/^7004$/, 0, 4, true], [/^7006$/, 6, 6, true],
        [/^700[2579]$/, 0, 30, false], [/^703\d$/, 0, 30, false], [/^71[0-6]$/, 0, 20, false],
        [/^800[16]$/, 0, 18, true], [/^8005$/, 6, 6, true], [/^80(0[2-47]|20)$/, 0, 34, false], [/^801[78]$/, 18, 18, true],
        [/^90$/, 0, 30, false], [/^9[1-9]$/, 0, 90, false]
    ];
    const checkDigitAis = /^(00|0[123]|41[0-7])$/;

    function findAi(text) {
        for (let length = 2; length <= 4; length++) {
            const ai = text.substring(0, length);
            if (!/^\d+$/.test(ai) || ai.length < length) return null;
            const spec = ais.find(s => s[0].test(ai));
            if (spec) return { ai, fixed: spec[1], max: spec[2], numeric: spec[3] };
        }
        return null;
    }

    function validCheckDigit(digits) {
        let sum = 0;
        for (let i = digits.length - 2, weight = 3; i >= 0; i--, weight = 4 - weight) sum += weight * Number(digits[i]);
        return (10 - sum % 10) % 10 === Number(digits[digits.length - 1]);
    }

    function element(spec, value) {
        if (value.length === 0 || value.length > spec.max || (spec.fixed && value.length !== spec.fixed)) throw new Error('Invalid length for AI (' + spec.ai + ')');
        if (spec.numeric && !/^\d+$/.test(value)) throw new Error('AI (' + spec.ai + ') must be numeric');
        if (checkDigitAis.test(spec.ai) && !validCheckDigit(value)) throw new Error('Invalid check digit for AI (' + spec.ai + ')');
        return '(' + spec.ai + ') ' + value;
    }

    // "^0109506000134352^10ABC": '^' is FNC1; a fixed-length AI needs no FNC1 after it.
    function parseDataStr(dataStr) {
        if (!dataStr.startsWith('^')) return [];
        const hri = [];
        let rest = dataStr.substring(1);
        if (rest.length === 0) throw new Error('No AI data');
        while (rest.length > 0) {
            const spec = findAi(rest);
            if (!spec) throw new Error('Unknown AI in ' + rest);
            rest = rest.substring(spec.ai.length);
            const end = spec.fixed ? spec.fixed : (rest.indexOf('^') < 0 ? rest.length : rest.indexOf('^'));
            hri.push(element(spec, rest.substring(0, end)));
            rest = rest.substring(end);
            if (rest.startsWith('^')) rest = rest.substring(1);
        }
        return hri;
    }

    // "(01)09506000134352(10)ABC"
    function parseAiDataStr(aiDataStr) {
        if (!/^(\(\d{2,4}\)[^(]+)+$/.test(aiDataStr)) throw new Error('Not bracketed AI data');
        return [...aiDataStr.matchAll(/\((\d{2,4})\)([^(]+)/g)].map(m => {
            const spec = findAi(m[1]);
            if (!spec || spec.ai !== m[1]) throw new Error('Unknown AI (' + m[1] + ')');
            return element(spec, m[2]);
        });
    }

    function createEncoder() {
        let hri = [];
        const validations = {};
        const attempt = (parse, text) => {
            try { hri = parse(text); return true; } catch { hri = []; return false; }
        };
        return {
            init: () => { },
            // Kept only: the stand-in checks no AI pairings (validation 1, requisite AIs, is switched off by the app anyway).
            setValidationEnabled: (validation, enabled) => { validations[validation] = enabled; },
            setDataStr: text => { hri = parseDataStr(text); },
            trySetDataStr: text => attempt(parseDataStr, text),
            setAiDataStr: text => { hri = parseAiDataStr(text); },
            trySetAiDataStr: text => attempt(parseAiDataStr, text),
            getHRI: () => hri
        };
    }

    window.GS1Module = { createEncoder };
})();
