/*
 * Checks that Json.NET populate calls merge nested dictionary entries into existing objects
 * instead of replacing them. Start runs three PopulateObject calls on one ResultTest: the first
 * creates "uno", the second sends only value2 for "uno", and the third adds "dos". The asserts
 * confirm that omitted fields and keys survive, and that the first ComplexData instance is updated
 * in place.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestDeserializerJson : MonoBehaviour
{
    // class to deserialize
    class ComplexData
    {
        public string value;
        public string value2;
    }

    class ResultTest
    {
        Dictionary<string, ComplexData> _data = new Dictionary<string, ComplexData>();

        /// <summary>
        /// Replace makes the serializer build a new dictionary and hand it to the setter, rather
        /// than adding into the existing one, so the setter can do the merge itself.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, ComplexData> data
        {
            get { return _data; }
            set
            {
                // Keys missing from the incoming dictionary stay as they are, so no entry is ever
                // removed.
                foreach (KeyValuePair<string, ComplexData> pair in value)
                {
                    if (!_data.ContainsKey(pair.Key))
                    {                        
                        _data[pair.Key] = pair.Value;
                    }                   
                    else
                    {                        
                        // An existing entry is updated in place by serializing the incoming object
                        // with nulls skipped, so a field the JSON omitted does not overwrite the
                        // stored value.
                        JsonConvert.PopulateObject(JsonConvert.SerializeObject(pair.Value, new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore
                        }), _data[pair.Key]);
                    }
                }
               
            }
        }
    }

    void Start()
    {
        ResultTest test = new ResultTest();

        string initTest = @"{ 'data' : { 'uno' : { 'value' : 'valor 1', 'value2' : 'valor 2' } } }";

        JsonConvert.PopulateObject(initTest, test);

        IntegrationTest.Assert(test.data.ContainsKey("uno"), "t1: uno no se ha creado");

        IntegrationTest.Assert(test.data["uno"].value == "valor 1", "t1: valor 1 incorrecto de uno");
        IntegrationTest.Assert(test.data["uno"].value2 == "valor 2", "t1: valor2 incorrecto de uno");

        // saving reference to check 
        ComplexData initComplexData = test.data["uno"];

        string secondTest = @"{ 'data' : { 'uno' : {  'value2' : 'valor nuevo' } } }";
        // Only value2 is sent here, so value must survive the merge and stay "valor 1".
        JsonConvert.PopulateObject(secondTest, test);
        IntegrationTest.Assert(test.data.ContainsKey("uno"), "t2: uno ya no existe");

        IntegrationTest.Assert(test.data["uno"].value == "valor 1", "t2: value de uno ya no tiene el valor correcto");
        IntegrationTest.Assert(test.data["uno"].value2 == "valor nuevo", "t2: value2 no tiene el valor nuevo");

        string thirdTest = @"{ 'data' : { 'dos' : { 'value2' : 'valor nuevo' } } }";
        JsonConvert.PopulateObject(thirdTest, test);
        IntegrationTest.Assert(test.data.ContainsKey("uno"), "t3: uno ya no existe");

        IntegrationTest.Assert(test.data["uno"].value == "valor 1", "t3: value de uno ya no tiene el valor correcto");
        IntegrationTest.Assert(test.data["uno"].value2 == "valor nuevo", "t3: value2 de uno no conserva el valor");

        IntegrationTest.Assert(test.data["dos"].value2 == "valor nuevo", "t3: no se ha creado dos");

        // The reference saved before the second populate still sees the new value, which shows the
        // entry was updated rather than replaced.
        IntegrationTest.Assert(initComplexData.value2 == "valor nuevo", "La referencia c a ComplexData no tiene el valor nuevo");


        IntegrationTest.Pass();

    }
}
