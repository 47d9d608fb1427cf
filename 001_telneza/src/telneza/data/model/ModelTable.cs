/*
 * Stores the models of one type in a dictionary keyed by each model's getId value. The naming
 * fields are either derived from the type name or read from JSON. Models are looked up by id, or
 * by any property value through reflection, and mapData has every stored model resolve its links.
 */
using System.Collections.Generic;
using System.Reflection;
using telneza.util.strings;
using Newtonsoft.Json.Linq;

namespace telneza.data.model
{
    public class ModelTable
    {
        public Dictionary<object, object>               dict;

        public System.Type                              modelType;
        public string                                   strTableName;
        public string                                   strTablePrefix;
        public string                                   strTableIdField;
        public string                                   strTableIdProperty;
        public string                                   strTableDisplayName;

        /// <summary>
        /// Stays -1 unless a JSON container sets it, so Model.checkOnlineVersion treats any online
        /// version above -1 as newer.
        /// </summary>
        public float                                    tableVersion                    = -1f;

        public ModelTable(System.Type type)
        {
            dict = new Dictionary<object, object>();
            modelType = type;
            initTable();
        }

        public ModelTable(JContainer container)
        {
            dict = new Dictionary<object, object>();
            initTableFromContainer(container);
        }

        /// <summary>
        /// Returns a new list copied from the values, so changes to the list do not affect the
        /// table.
        /// </summary>
        public List<object> data
        {
            get
            {
                if (dict == null)
                    dict = new Dictionary<object, object>();

                var rList = new List<object>();
                if (dict != null)
                    foreach (var value in dict.Values)
                        rList.Add(value);
                return rList;
            }
        }

        /// <summary>
        /// For a type named Customer, this gives prefix "cus", id field "cus_id" and id property
        /// "cusId". A type name shorter than three letters makes Substring throw.
        /// </summary>
        private void initTable()
        {
            strTableName = modelType.Name.underscoreFromUpperCase();
            strTablePrefix = modelType.Name.ToLower().Substring(0, 3);
            strTableIdField = strTablePrefix + "_id";
            strTableIdProperty = strTablePrefix + "Id";
            strTableDisplayName = null;
        }

        private void initTableFromContainer(JContainer container)
        {
            // Every field of this class, private ones included, takes the value of the JSON
            // property with exactly the same name, converted to the field's type. Fields without a
            // match keep their values. Each child is cast to JProperty, so the container must be
            // an object.
            foreach (FieldInfo field in GetType().GetRuntimeFields())
            {
                foreach (JProperty json in container)
                {
                    if (json.Name.Equals(field.Name))
                    {
                        field.SetValue(this, json.Value.ToObject(field.FieldType));
                    }
                }
            }
        }

        /// <summary>
        /// Models with a null id are skipped. An existing id is replaced when overwrite is true and
        /// left untouched when it is false.
        /// </summary>
        public void add(IModelObject model, bool overwrite = true)
        {
            if (model.getId() != null)
            {
                if (dict.ContainsKey(model.getId()))
                {
                    if (!overwrite)
                        return;
                    dict.Remove(model.getId());
                }

                dict.Add(model.getId(), model);
            }
        }

        public void remove(IModelObject model)
        {
            if (model.getId() != null && dict.ContainsKey(model.getId()))
                dict.Remove(model.getId());
        }

        public object getModel(object key)
        {
            return dict != null && key != null && dict.ContainsKey(key) ? dict[key] : null;
        }

        /// <summary>
        /// Returns the first model whose property equals value under object.Equals, so a boxed 5
        /// matches an int 5. Returns null when modelType lacks the property or nothing matches.
        /// </summary>
        public object getModelByProperty(string strProperty, object value)
        {
            var property = modelType.GetRuntimeProperty(strProperty);
            if (property != null)
            {
                foreach (object objModel in dict.Values)
                {
                    if (Equals(property.GetValue(objModel, null), value))
                        return objModel;
                }
            }
            return null;
        }

        public List<object> getModelListByProperty(string strProperty, object value)
        {
            var rList               = new List<object>();
            PropertyInfo property   = null;
            
            foreach (var objModel in dict.Values)
            {
                // The property is resolved once, from the first stored model's runtime type, and
                // reused for all the others.
                if (property == null)
                    property = objModel.GetType().GetRuntimeProperty(strProperty);
                if (property != null && Equals(property.GetValue(objModel, null), value))
                    rList.Add(objModel);
            }

            return rList;
        }

        internal void mapData()
        {
            foreach (IModelObject model in dict.Values)
                model.mapModel();
        }

        internal void clearData()
        {
            dict.Clear();
        }
    }
}
