/*
 * Keeps an in-memory registry of model tables keyed by a short prefix and links models to each
 * other through id properties. setTableModelType is the only place the registry is created, so it
 * must run first. After that, tablesFromDevice can swap in copies stored on the device, and
 * mapData resolves links in every stored model. Insert, delete and the lookups each work on one
 * table, and an unknown prefix gives null or -1 rather than an exception.
 */
using System;
using System.Collections.Generic;

using System.Reflection;

using telneza.util.strings;
using telneza.data.device;

namespace telneza.data.model
{
    public static class Model
    {
        private static Dictionary<string, ModelTable>      dataTables;
        /// <summary>
        /// For each model prefix, pairs every id property with the property that receives the
        /// object it points to. mapModelObjectInitializator builds this once, and every later model
        /// of that prefix reuses it.
        /// </summary>
        private static Dictionary<string, Dictionary<PropertyInfo, PropertyInfo>>   _dctModelPropertyList { get; set; }

        /// <summary>
        /// An unknown prefix, or a registry not yet created, throws inside the try and yields null.
        /// </summary>
        public static Type getTableModelType(string prefix)
        {
            Type rType;
            try { rType = dataTables[prefix].modelType; }
            catch (Exception e) { rType = null; }
            return rType;
        }

        public static string getTableAddress(string prefix)
        {
            return $"data.table.{prefix}";
        }

        /// <summary>
        /// Reads each table's copy from the device at data.table.{prefix}. Replacements are
        /// collected first because adding or removing entries while enumerating dataTables.Values
        /// would throw. Each replacement is keyed by the device copy's own strTablePrefix.
        /// </summary>
        public static void tablesFromDevice()
        {

            var tablesMarkedRemove = new Dictionary<string, ModelTable>();
            foreach (ModelTable dataTable in dataTables.Values)
            {
                var tableAddress = getTableAddress(dataTable.strTablePrefix);
                var deviceTable = (ModelTable)DataDevice.instance.pullField(tableAddress);
                if (deviceTable != null)
                {
                    tablesMarkedRemove.Add(dataTable.strTablePrefix, deviceTable);
                }
            }

            foreach (ModelTable tableMarkedRemove in tablesMarkedRemove.Values)
            {
                dataTables.Remove(tableMarkedRemove.strTablePrefix);
                dataTables.Add(tableMarkedRemove.strTablePrefix, tableMarkedRemove);
            }
        }

        public delegate void DataMapped             ();
        public delegate void DataMappedFail         ();
        public static event DataMapped              onLoadedMapping;
        public static event DataMappedFail          onLoadedMappingFail;
        /// <summary>
        /// Runs mapModel on every stored model and then raises onLoadedMapping. Any exception,
        /// including a registry not yet created, stops the loop and raises onLoadedMappingFail
        /// instead.
        /// </summary>
        public static void mapData()
        {
            try
            {
                foreach (var dataTable in dataTables.Values)
                {
                    dataTable.mapData();
                }

                if (onLoadedMapping != null)
                    onLoadedMapping.Invoke();
            }
            catch (Exception e)
            {
                if (onLoadedMappingFail != null)
                    onLoadedMappingFail.Invoke();
            }
        }

        public static bool usingSQLite = true;

        /// <summary>
        /// The dictionary key is tablePrefix as passed, but a newly created table derives its own
        /// strTablePrefix from the type name, and tablesFromDevice uses that second value.
        /// modelType is overwritten even when the table already existed.
        /// </summary>
        public static void setTableModelType(string tablePrefix, Type modelType)
        {
            if (dataTables == null)
                dataTables = new Dictionary<string, ModelTable>();
            if (!dataTables.ContainsKey(tablePrefix))
                createTableModelFromType(tablePrefix, modelType);
            if (dataTables.ContainsKey(tablePrefix))
                dataTables[tablePrefix].modelType = modelType;
        }

        private static void createTableModelFromType(string tablePrefix, Type modelType)
        {
            if (!dataTables.ContainsKey(tablePrefix))
                dataTables.Add(tablePrefix, new ModelTable(modelType));
        }

        public static ModelTable getModelTable(string tablePrefix)
        {
            return dataTables != null && dataTables.ContainsKey(tablePrefix) ? dataTables[tablePrefix] : null;
        }

        public static object getModel(string tablePrefix, object id)
        {
            var objMdlTbl = getModelTable(tablePrefix);

            return objMdlTbl != null && id != null ? objMdlTbl.getModel(id) : null;
        }

        public static T getModel<T>(string tablePrefix, object id)
        {
            var objMdlTbl = getModelTable(tablePrefix);
            return (T)(objMdlTbl != null && id != null ? objMdlTbl.getModel(id) : null);
        }

        public static T getModelByProperty<T>(string tablePrefix, string strProperty, object id)
        {
            var objMdlTbl = getModelTable(tablePrefix);

            return (T)(objMdlTbl != null && id != null ? objMdlTbl.getModelByProperty(strProperty, id) : null);
        }

        /// <summary>
        /// Returns true when the stored table is older than the given version. tableVersion starts
        /// at -1, so for a fresh table and version 1.5, -1 &lt; 1.5 gives true. An unknown prefix
        /// gives false.
        /// </summary>
        public static bool checkOnlineVersion(string prefix, float version)
        {
            var modelTable = getModelTable(prefix);
            if (modelTable != null)
                return modelTable.tableVersion < version ? true : false;
            return false;
        }

        /// <summary>
        /// Each id value is looked up in the table named by the first three lowercase letters of
        /// its property name, and the result, or null, is written to the paired property. Example:
        /// 7 in "Abc_Id" is looked up as id 7 in table "abc" and stored in "AbcIdObject". Models
        /// that are not IModelObject are ignored, and all exceptions are swallowed.
        /// </summary>
        public static void mapModelObject(object model)
        {
            try
            {
                if (model != null && model is IModelObject)
                {
                    if (_dctModelPropertyList == null)
                        _dctModelPropertyList = new Dictionary<string, Dictionary<PropertyInfo, PropertyInfo>>();
                    var prefix = (model as IModelObject).getPrefix();
                    if (!_dctModelPropertyList.ContainsKey(prefix))
                        mapModelObjectInitializator(model);
                    if (_dctModelPropertyList.ContainsKey(prefix))
                    {
                        var modelPropertyList = _dctModelPropertyList[prefix];
                        foreach (KeyValuePair<PropertyInfo, PropertyInfo> modelProperty in modelPropertyList)
                        {
                            var key = modelProperty.Key.GetValue(model, null);
                            if (key != null)
                            {
                                var tblPrefix = modelProperty.Key.Name.ToLower().Substring(0, 3);
                                var objMdl = getModel<object>(tblPrefix, key);
                                modelProperty.Value.SetValue(model, objMdl, null);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        private static void mapModelObjectInitializator(object model)
        {
            try
            {
                if (model != null && model is IModelObject)
                    if (!_dctModelPropertyList.ContainsKey((model as IModelObject).getPrefix()))
                    {
                        var prefix = (model as IModelObject).getPrefix();
                        _dctModelPropertyList[prefix] = new Dictionary<PropertyInfo, PropertyInfo>();
                        // A property is paired when another property exists with its name minus
                        // underscores plus "Object", and its first three letters differ from the
                        // model's own prefix, which keeps the model's own id unlinked. A name
                        // shorter than three letters throws, and the swallowed exception leaves
                        // only the pairs found so far.
                        foreach (PropertyInfo modelProperty in model.GetType().GetRuntimeProperties())
                        {
                            var current = modelProperty.Name.ToLower().Substring(0, 3);
                            var currentName = modelProperty.Name;
                            var propertyName = currentName.Replace("_", string.Empty) + "Object";
                            var modelPropertInfo = model.GetType().GetRuntimeProperty(propertyName);

                            if (modelPropertInfo != null && !prefix.Equals(current) && !_dctModelPropertyList[prefix].ContainsKey(modelProperty))
                                _dctModelPropertyList[prefix].Add(modelProperty, modelPropertInfo);
                        }
                    }
            }
            catch (Exception e)
            {

            }
        }

        public static int count(string strPrefix)
        {
            var objMdlTbl = getModelTable(strPrefix);
            return objMdlTbl != null ? objMdlTbl.dict.Count : -1;
        }

        public static void clear()
        {
            foreach (var dataTable in dataTables.Values)
                if (dataTable != null)
                    dataTable.clearData();
        }

        public static void clearData(string strPrefix)
        {
            var objMdlTbl = getModelTable(strPrefix);

            if (objMdlTbl != null)
                objMdlTbl.clearData();
        }

        /// <summary>
        /// mapModel runs before the model is stored, so links are resolved at insert time. Returns
        /// the table's new count, or -1 when no table has the model's prefix.
        /// </summary>
        public static int insert(IModelObject objMdl)
        {
            var objMdlTbl = getModelTable(objMdl.getPrefix());

            if (objMdlTbl != null)
            {
                objMdl.mapModel();
                objMdlTbl.add(objMdl);

                return objMdlTbl.dict.Count;
            }

            return -1;
        }

        /// <summary>
        /// Returns 1 whenever the table exists, whether or not the model was stored in it.
        /// </summary>
        public static int delete(IModelObject objMdl)
        {
            var objMdlTbl = getModelTable(objMdl.getPrefix());

            if (objMdlTbl != null)
            {
                objMdlTbl.remove(objMdl);
                return 1;
            }

            return -1;
        }
    }
}
