/*
 * Reads lookup tables for forms, product groups, manufacturers, brands, products, salesmen and
 * customer groups, and keeps allocation limits for salesmen and customers in the database. Each
 * lookup builds a query, fills a fresh DataSet through sqlConnection and returns the named table.
 * The allocation methods share the Active, OrderCost, OrderQuantity, CostLeft and QuantityLeft
 * columns of tblAllocationSalesman and tblAllocationCustomer. setActiveAllocations sets Active for
 * one customer. resetAllocationValues clears the order totals, and setAllocationValues adds each
 * product's cost and quantity. getViolatedAllocationsDataTable then compares those totals with
 * what is left, and decrementAllocations subtracts them; each step reads what the one before it
 * wrote.
 */
using System;
using System.Data;


using System.Windows.Forms;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
    public partial class clsDB
    {
        /// <summary>
        /// Returns the ID and NAME of forms whose Passive is -1, leaving out the row with ID 10001,
        /// as a table named tblInstoreForm.
        /// </summary>
        public DataTable getFormTable()
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("select ID, NAME FROM tblInstoreForm WHERE Passive = -1 AND ID != 10001;", sqlConnection);

            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblInstoreForm");
            DataTable customerTable = myDataSet.Tables["tblInstoreForm"];
            return customerTable;
        }

        /// <summary>
        /// Returns the distinct product groups that match the filters, sorted by DisplayOrder and
        /// then Name. The source of the product link depends on
        /// Utils.Settings.ShowProductWithoutCustomerGroup. When it is false, products are reached
        /// through the customer's group links. When it is true, products are reached through their
        /// own GroupId. In both cases brandId and formId add a filter only when greater than zero,
        /// and isAll drops the IsForeign filter altogether.
        /// </summary>
        public DataTable getInstoreFormProductGroupTable(DTO.clsCustomer customer, int formId, bool isForeign, int brandId, bool isAll)
        {
            // The flag becomes the literal text "0" or "1" because it is put straight into the
            // query string.
            string isSup = "0";
            if (isForeign)
            {
                isSup = "1";
            }
            string querySql = "";
            if (!Utils.Settings.ShowProductWithoutCustomerGroup)
            {
                // DisplayOrder is in the select list because SQL Server needs ORDER BY columns to
                // be selected when DISTINCT is used.
                querySql = "SELECT DISTINCT tblProductGroup.ID, tblProductGroup.Name, tblProductGroup.DisplayOrder FROM tblProductGroup INNER JOIN tblCustomerGroupProduct cgp ON cgp.ProductGroupId = tblProductGroup.ID " +
                                    " LEFT OUTER JOIN tblInstoreProductGroupForm ON tblProductGroup.ID=tblInstoreProductGroupForm.ProductGroupID " +
                                    " INNER JOIN tblProduct P ON cgp.ProductId = P.Id " +
                                    " WHERE cgp.IsInstore = 1 ";
                // With isAll set, both foreign and non-foreign links are returned.
                if (!isAll)
                {
                    querySql = querySql + " AND cgp.IsForeign = " + isSup;
                }
                if (brandId > 0)
                {
                    querySql = querySql + " AND P.BrandId = " + brandId;
                }
                if (formId > 0)
                {
                    querySql = querySql + " AND tblInstoreProductGroupForm.InstoreFormID = " + formId;
                }
                // The WHERE clause tests tblInstoreProductGroupForm.Passive, so groups with no
                // matching form link row drop out even though that table is outer joined.
                querySql = querySql + " AND tblInstoreProductGroupForm.Passive = -1 AND tblProductGroup.Passive = -1";
                querySql = querySql + " AND cgp.Passive = -1 AND cgp.CustomerGroupID IN (";
                // Builds a comma list from the group IDs, for example GroupIDs {4, 7} gives "IN
                // (4,7)". No comma follows the last ID.
                for (int i = 0; i < customer.GroupIDs.Length; i++)
                {
                    querySql = querySql + customer.GroupIDs[i].ToString();
                    if (i + 1 < customer.GroupIDs.Length)
                        querySql = querySql + ",";
                }
                // An empty array would leave "IN ()", which is invalid SQL, so 0 is written
                // instead and the list becomes "IN (0)".
                if (customer.GroupIDs.Length == 0)
                {
                    querySql = querySql + "0";
                }

                querySql = querySql + ") ORDER BY tblProductGroup.DisplayOrder, tblProductGroup.Name";
            }
            else
            {
                // Same filters as the branch above, but the instore, foreign and passive tests
                // apply to the product row itself, and no customer group is involved.
                querySql = "SELECT DISTINCT tblProductGroup.ID, tblProductGroup.Name, tblProductGroup.DisplayOrder FROM tblProductGroup INNER JOIN tblProduct P ON P.GroupId = tblProductGroup.ID "+
                    " LEFT OUTER JOIN tblInstoreProductGroupForm ON tblProductGroup.ID=tblInstoreProductGroupForm.ProductGroupID WHERE P.IsInstore = 1 ";
                if (!isAll)
                {
                    querySql = querySql + " AND P.IsForeign = " + isSup;
                }
                if (brandId > 0)
                {
                    querySql = querySql + " AND P.BrandId = " + brandId;
                }
                if (formId > 0)
                {
                    querySql = querySql + " AND tblInstoreProductGroupForm.InstoreFormID = " + formId;
                }
                querySql = querySql + " AND tblInstoreProductGroupForm.Passive = -1 AND tblProductGroup.Passive = -1";
                querySql = querySql + " AND P.Passive = -1 ORDER BY tblProductGroup.DisplayOrder, tblProductGroup.Name";
           }

            // Both branches end up here, and the result is exposed as a table named
            // tblProductGroup.
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(querySql, sqlConnection);
            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblProductGroup");
            DataTable productsTable = myDataSet.Tables["tblProductGroup"];
            return productsTable;
        }

        /// <summary>
        /// Returns ID and NAME of manufacturers whose Passive is -1, without any sort order.
        /// </summary>
        public DataTable getManufacturerTable()
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, NAME FROM tblManufacturer WHERE Passive = -1 ", sqlConnection);
            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblManufacturer");
            DataTable manufacturersTable = myDataSet.Tables["tblManufacturer"];
            return manufacturersTable;

        }
        /// <summary>
        /// Returns all brands whose Passive is -1, including ManufacturerId, so that a caller can
        /// filter them by manufacturer on the client side.
        /// </summary>
        public DataTable getManufacturersBrandTable()
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, Name, ManufacturerId FROM tblBrand WHERE Passive = -1 ORDER BY Name", sqlConnection);
            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblBrand");
            DataTable brandsTable = myDataSet.Tables["tblBrand"];
            return brandsTable;
        }
        /// <summary>
        /// Returns the brands of one manufacturer sorted by name. Unlike the overload above, it
        /// does not filter on Passive.
        /// </summary>
        public DataTable getManufacturersBrandTable(int ManufacturerId)
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, Name FROM tblBrand WHERE ManufacturerId = " + ManufacturerId + " ORDER BY Name", sqlConnection);
            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblBrand");
            DataTable brandsTable = myDataSet.Tables["tblBrand"];
            return brandsTable;
        }



        /// <summary>
        /// Returns the distinct product groups that contain at least one product of the given
        /// brand. The brand test sits in the join condition, and no Passive filter applies.
        /// </summary>
        public DataTable getBrandsProductGroupTable(int BrandId)
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("Select DISTINCT PG.ID, PG.Name from tblProductGroup PG INNER JOIN tblProduct P ON PG.ID = P.GroupId AND P.BrandID = " + BrandId + " ORDER BY PG.NAME", sqlConnection);
            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblProductGroups");
            DataTable productsTable = myDataSet.Tables["tblProductGroups"];
            return productsTable;
        }

        /// <summary>
        /// Returns every product whose Passive is -1, with its GroupID and BrandId for filtering on
        /// the client side.
        /// </summary>
        public DataTable getProductGroupsProductTable()
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, NAME, GroupID, BrandId FROM tblProduct WHERE Passive = -1", sqlConnection);
            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblProducts");
            DataTable productsTable = myDataSet.Tables["tblProducts"];
            return productsTable;
        }

        /// <summary>
        /// Returns the products of one group without any Passive filter.
        /// </summary>
        public DataTable getProductGroupsProductTable(int ProductGroupId)
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, NAME FROM tblProduct WHERE GroupID = " + ProductGroupId, sqlConnection);
            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblProducts");
            DataTable productsTable = myDataSet.Tables["tblProducts"];
            return productsTable;
        }

        /// <summary>
        /// Returns every column and row of tblAllocation, with no filter.
        /// </summary>
        public DataTable getAllocationTable()
        {
            string query = "";

            query += "SELECT * FROM tblAllocation";
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(query, sqlConnection);

            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblAllocation");
            DataTable allocationTable = myDataSet.Tables["tblAllocation"];
            return allocationTable;
        }

        /// <summary>
        /// Recomputes the Active flag for both allocation tables against the current server time
        /// and the given customer. It returns true when at least one salesman or customer row ends
        /// up active. Active is stored in shared tables, so the result of the last call holds for
        /// every later allocation query until the next call.
        /// </summary>
        public bool setActiveAllocations(DTO.clsCustomer customer)
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();

            //Deactivate all allocations
            command.CommandText = "UPDATE tblAllocationSalesman SET Active = 0";
            // All rows are cleared first, so rows that belonged to an earlier customer or to an
            // expired period do not stay active.
            command.ExecuteNonQuery();
            command.CommandText = "UPDATE tblAllocationCustomer SET Active = 0";
            command.ExecuteNonQuery();

            //Activate allocation if today is between begin and end dates
            command.CommandText = "UPDATE tblAllocationSalesman SET Active = 1 WHERE AllocationId IN " +
                "(SELECT Id FROM tblAllocation WHERE BeginDate < GETDATE() AND EndDate > GETDATE() AND Passive = -1) AND Passive = -1";
            // BeginDate and EndDate are compared strictly, so a row becomes active only after the
            // begin moment has passed and stops being active once the end moment is reached.
            command.ExecuteNonQuery();
            // A customer row applies when its CustomerMainID equals the customer's. If its
            // CustomerMainID is null, each of its non-null patterns must match the matching
            // customer code through LIKE. For example, a row with only CustomerPattern1 = 'A%'
            // applies to a customer whose ExtCode starts with A.
            command.CommandText = "UPDATE tblAllocationCustomer SET Active = 1 WHERE AllocationId IN " +
                "(SELECT Id FROM tblAllocation WHERE BeginDate < GETDATE() AND EndDate > GETDATE() AND Passive = -1) AND Passive = -1 " +
                "AND (CustomerMainID = ? " +
                "OR (CustomerMainID IS NULL AND (" +
                "(CustomerPattern1 IS NULL OR ? LIKE CustomerPattern1)" +
                "AND (CustomerPattern2 IS NULL OR ? LIKE CustomerPattern2) " +
                "AND (CustomerPattern3 IS NULL OR ? LIKE CustomerPattern3) " +
                ") ) )";
            // The four ? markers are filled in the order the parameters are added: first MainID,
            // then ExtCode, SpeCode and CyphCode.
            command.Parameters.Clear();
            command.Parameters.Add(new SqlCommonParameter("CustomerMainID", SqlDbType.Int)).Value = customer.MainID;
            command.Parameters.Add(new SqlCommonParameter("CustomerPattern1", SqlDbType.NVarChar)).Value = customer.ExtCode;
            command.Parameters.Add(new SqlCommonParameter("CustomerPattern2", SqlDbType.NVarChar)).Value = customer.SpeCode;
            command.Parameters.Add(new SqlCommonParameter("CustomerPattern3", SqlDbType.NVarChar)).Value = customer.CyphCode;
            command.ExecuteNonQuery();
            command.Parameters.Clear();

            // COUNT is checked through NotNull before the cast, so a null or DBNull scalar leaves
            // ret false instead of failing the cast.
            bool ret = false;
            command.CommandText = "SELECT COUNT(ID) FROM tblAllocationSalesman WHERE Active = 1";
            object count = command.ExecuteScalar();
            if (this.NotNull(count) && (int)count > 0)
            {
                ret = true;
            }
            command.CommandText = "SELECT COUNT(ID) FROM tblAllocationCustomer WHERE Active = 1";
            count = command.ExecuteScalar();
            if (this.NotNull(count) && (int)count > 0)
            {
                ret = true;
            }
            command.Dispose();
            return ret;
        }

        /// <summary>
        /// Returns the salesman allocation rows that setActiveAllocations left active, with columns
        /// renamed to PRODUCT, PRODUCT_GROUP, QUANTITY_LEFT, COST_LEFT and PATTERN1 to PATTERN3.
        /// </summary>
        public DataTable getAllocationSalesmanTable()
        {
            string query = "";
            query += "SELECT   ";
            query += "		S.Product AS PRODUCT, S.ProductGroup AS PRODUCT_GROUP, S.QuantityLeft AS QUANTITY_LEFT, S.CostLeft AS COST_LEFT, S.ProductPattern1 AS PATTERN1, S.ProductPattern2 AS PATTERN2, S.ProductPattern3 AS PATTERN3 ";
            query += "	FROM tblAllocationSalesman S   ";
            query += "	WHERE S.Active = 1";

            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(query, sqlConnection);
            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblAllocationSalesman");
            DataTable allocationTable = myDataSet.Tables["tblAllocationSalesman"];
            return allocationTable;
        }

        /// <summary>
        /// Returns the active customer allocation rows in the same column layout as the salesman
        /// table. It applies the same customer match as setActiveAllocations, so only rows for this
        /// customer come back even if Active was set for another one.
        /// </summary>
        public DataTable getAllocationCustomerTable(DTO.clsCustomer customer)
        {
            string query = "";
            query += "SELECT   ";
            query += "		C.Product AS PRODUCT, C.ProductGroup AS PRODUCT_GROUP, C.QuantityLeft AS QUANTITY_LEFT, C.CostLeft AS COST_LEFT, C.ProductPattern1 AS PATTERN1, C.ProductPattern2 AS PATTERN2, C.ProductPattern3 AS PATTERN3 ";
            query += "	FROM tblAllocationCustomer C ";
            query += "	WHERE C.Active = 1";
            query += "    AND (C.CustomerMainID = ? ";
            query += "    OR (C.CustomerMainID IS NULL AND (";
            query += "    (C.CustomerPattern1 IS NULL OR ? LIKE C.CustomerPattern1)";
            query += "    AND (C.CustomerPattern2 IS NULL OR ? LIKE C.CustomerPattern2) ";
            query += "    AND (C.CustomerPattern3 IS NULL OR ? LIKE C.CustomerPattern3) ";
            query += ") ) )";

            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(query, sqlConnection);
            // The parameters are bound in the order of the ? markers in the query.
            adapter.AddParameter(new SqlCommonParameter("CustomerMainID", SqlDbType.Int)).Value = customer.MainID;
            adapter.AddParameter(new SqlCommonParameter("CustomerPattern1", SqlDbType.NVarChar)).Value = customer.ExtCode;
            adapter.AddParameter(new SqlCommonParameter("CustomerPattern2", SqlDbType.NVarChar)).Value = customer.SpeCode;
            adapter.AddParameter(new SqlCommonParameter("CustomerPattern3", SqlDbType.NVarChar)).Value = customer.CyphCode;

            DataSet myDataSet = new DataSet();

            adapter.Fill(myDataSet, "tblAllocationCustomer");
            DataTable allocationTable = myDataSet.Tables["tblAllocationCustomer"];
            return allocationTable;
        }

        /// <summary>
        /// Sets OrderCost and OrderQuantity to zero on every active row of both tables. This is
        /// needed before setAllocationValues adds the lines of a new order, because it adds to the
        /// totals already stored.
        /// </summary>
        public void resetAllocationValues()
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();

            command.CommandText = "UPDATE tblAllocationSalesman SET OrderCost = 0, OrderQuantity = 0 WHERE Active = 1";
            command.ExecuteNonQuery();
            command.CommandText = "UPDATE tblAllocationCustomer SET OrderCost = 0, OrderQuantity = 0 WHERE Active = 1";
            command.ExecuteNonQuery();
            command.Dispose();
        }

        /// <summary>
        /// Adds one product's cost and quantity to every active salesman and customer allocation
        /// row that covers the product. A row covers the product when its pipe-separated Product
        /// list holds the product ID, or its ProductGroup list holds the group ID, or its product
        /// patterns match the product codes.
        /// </summary>
        public void setAllocationValues(DTO.clsProduct product, double cost, double quantity)
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();

            command.CommandText = "UPDATE tblAllocationSalesman SET OrderCost = OrderCost + ?, OrderQuantity = OrderQuantity + ? ";
            command.CommandText += "WHERE Active = 1 AND ( ";
            // The pipes around the ID keep partial numbers from matching. For example, '|3|15|'
            // matches product 15 but not product 5.
            command.CommandText += "Product LIKE '%|" + product.ID + "|%' OR ";
            command.CommandText += "ProductGroup LIKE '%|" + product.GroupID + "|%' OR (";
            // A null pattern matches any product, and each non-null pattern is tested with LIKE
            // against the matching product code.
            command.CommandText += "(ProductPattern1 IS NULL OR ? LIKE ProductPattern1) AND ";
            command.CommandText += "(ProductPattern2 IS NULL OR ? LIKE ProductPattern2) AND ";
            command.CommandText += "(ProductPattern3 IS NULL OR ? LIKE ProductPattern3) AND ";
            // Without this clause, a row with all three patterns null would match every product
            // through the pattern branch.
            command.CommandText += "(NOT (ProductPattern1 IS NULL AND ProductPattern2 IS NULL AND ProductPattern3 IS NULL) ) ) ) ";
            command.Parameters.Add(new SqlCommonParameter("OrderCost", SqlDbType.Float)).Value = cost;
            command.Parameters.Add(new SqlCommonParameter("OrderQuantity", SqlDbType.Float)).Value = quantity;
            // A null product code is sent as an empty string, so it matches only patterns such as
            // '%' or ''.
            command.Parameters.Add(new SqlCommonParameter("ProductPattern1", SqlDbType.NVarChar)).Value = (product.ExtCode == null) ? "" : product.ExtCode;
            command.Parameters.Add(new SqlCommonParameter("ProductPattern2", SqlDbType.NVarChar)).Value = (product.SpeCode == null) ? "" : product.SpeCode;
            command.Parameters.Add(new SqlCommonParameter("ProductPattern3", SqlDbType.NVarChar)).Value = (product.CyphCode == null) ? "" : product.CyphCode;
            command.ExecuteNonQuery();
            command.Parameters.Clear();

            // Same update for customer rows. The parameter list was cleared above so that the five
            // markers here are filled from the start again.
            command.CommandText = "UPDATE tblAllocationCustomer SET OrderCost = OrderCost + ?, OrderQuantity = OrderQuantity + ? ";
            command.CommandText += "WHERE Active = 1 AND ( ";
            command.CommandText += "Product LIKE '%|" + product.ID + "|%' OR ";
            command.CommandText += "ProductGroup LIKE '%|" + product.GroupID + "|%' OR (";
            command.CommandText += "(ProductPattern1 IS NULL OR ? LIKE ProductPattern1) AND ";
            command.CommandText += "(ProductPattern2 IS NULL OR ? LIKE ProductPattern2) AND ";
            command.CommandText += "(ProductPattern3 IS NULL OR ? LIKE ProductPattern3) AND ";
            command.CommandText += "(NOT (ProductPattern1 IS NULL AND ProductPattern2 IS NULL AND ProductPattern3 IS NULL) ) ) ) ";
            command.Parameters.Add(new SqlCommonParameter("OrderCost", SqlDbType.Float)).Value = cost;
            command.Parameters.Add(new SqlCommonParameter("OrderQuantity", SqlDbType.Float)).Value = quantity;
            command.Parameters.Add(new SqlCommonParameter("ProductPattern1", SqlDbType.NVarChar)).Value = (product.ExtCode == null) ? "" : product.ExtCode; ;
            command.Parameters.Add(new SqlCommonParameter("ProductPattern2", SqlDbType.NVarChar)).Value = (product.SpeCode == null) ? "" : product.SpeCode; ;
            command.Parameters.Add(new SqlCommonParameter("ProductPattern3", SqlDbType.NVarChar)).Value = (product.CyphCode == null) ? "" : product.CyphCode;
            command.ExecuteNonQuery();
            command.Dispose();
         }

        /// <summary>
        /// Returns allocations whose active salesman or customer rows have an order total above
        /// what is left. For example, CostLeft 100 with OrderCost 120 is a violation, and a null
        /// CostLeft or QuantityLeft never counts as a violation. The result is exposed as a table
        /// named tblAllocationSalesman.
        /// </summary>
        public DataTable getViolatedAllocationsDataTable()
        {
            string query = "";
            query += "SELECT A.ID AS A_ID, A.Name AS NAME, A.BeginDate AS BEGIN_DATE, A.EndDate AS END_DATE ";
            query += ",tblAllocationSalesman.OrderQuantity as SalesmanQuantity ";
            query += ",tblAllocationSalesman.QuantityLeft as SalesmanQuantityLeft ";
            query += ",tblAllocationSalesman.OrderCost as SalesmanCost ";
            query += ",tblAllocationSalesman.CostLeft as SalesmanCostLeft ";
            query += ",tblAllocationCustomer.OrderQuantity as CustomerQuantity ";
            query += ",tblAllocationCustomer.QuantityLeft as CustomerQuantityLeft ";
            query += ",tblAllocationCustomer.OrderCost as CustomerCost ";
            query += ",tblAllocationCustomer.CostLeft as CustomerCostLeft ";
            query += ",tblAllocationCustomer.Product as CustomerProduct ";
            query += ",tblAllocationSalesman.Product as SalesmanProduct ";
            query += "FROM tblAllocation A ";
            // The joined salesman and customer rows are not filtered by Active. An allocation with
            // several rows on each side gives one result row for each pair, and a side with no
            // rows gives nulls.
            query += "LEFT JOIN tblAllocationSalesman  ";
            query += "ON ";
            query += "A.ID = tblAllocationSalesman.AllocationId ";
            query += "LEFT JOIN  ";
            query += "tblAllocationCustomer  ";
            query += "ON A.ID=tblAllocationCustomer.AllocationId ";
            // Either subquery is enough to include an allocation.
            query += "WHERE A.ID IN ";
            query += "(SELECT AllocationId FROM tblAllocationSalesman WHERE Active = 1 AND ";
            query += "((CostLeft IS NOT NULL AND CostLeft < OrderCost) OR ";
            query += "(QuantityLeft IS NOT NULL AND QuantityLeft < OrderQuantity))) ";
            query += "OR A.ID IN ";
            query += "(SELECT AllocationId FROM tblAllocationCustomer WHERE Active = 1 AND ((CostLeft IS NOT NULL AND CostLeft < OrderCost) OR (QuantityLeft IS NOT NULL AND QuantityLeft < OrderQuantity))) ";

            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter(query, sqlConnection);

            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblAllocationSalesman");
            DataTable allocationTable = myDataSet.Tables["tblAllocationSalesman"];
            return allocationTable;
        }

        /// <summary>
        /// Treats both a CLR null and DBNull.Value as missing. ExecuteScalar can return either one,
        /// for no row or for a NULL column.
        /// </summary>
        public bool NotNull(object o)
        {
            return o != null && !(o == DBNull.Value);
        }

        /// <summary>
        /// Writes one float value into the named column of the row with the given ID. The table and
        /// column names go into the text as given, while the value and the ID are bound to the two
        /// markers in that order.
        /// </summary>
        private void updateAllocation(string tableName, int id, string columnName, double value)
        {
            SqlCommonCommand command2 = sqlConnection.CreateCommand();
            command2.CommandText = "UPDATE " + tableName + " SET " + columnName + " = ? WHERE ID = ?";
            command2.Parameters.Add(new SqlCommonParameter(columnName, SqlDbType.Float)).Value = value;
            command2.Parameters.Add(new SqlCommonParameter("ID", SqlDbType.Int)).Value = id;
            command2.ExecuteNonQuery();
            command2.Dispose();
        }

        /// <summary>
        /// Subtracts the accumulated order totals from what is left on every active row of both
        /// tables. For example, CostLeft 500 with OrderCost 120 becomes 380. Rows whose remaining
        /// value is null have no limit and are left alone. OrderCost and OrderQuantity are not
        /// reset here.
        /// </summary>
        private void decrementAllocations()
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();
            // The IS NOT NULL test keeps unlimited rows null. Without it, they would stay null
            // anyway, but the test also keeps those rows out of the update.
            command.CommandText = "UPDATE tblAllocationSalesman SET CostLeft = CostLeft - OrderCost WHERE Active = 1 AND CostLeft IS NOT NULL";
            command.ExecuteNonQuery();
            command.CommandText = "UPDATE tblAllocationSalesman SET QuantityLeft = QuantityLeft - OrderQuantity WHERE Active = 1 AND QuantityLeft IS NOT NULL";
            command.ExecuteNonQuery();
            command.CommandText = "UPDATE tblAllocationCustomer SET CostLeft = CostLeft - OrderCost WHERE Active = 1 AND CostLeft IS NOT NULL";
            command.ExecuteNonQuery();
            command.CommandText = "UPDATE tblAllocationCustomer SET QuantityLeft = QuantityLeft - OrderQuantity WHERE Active = 1 AND QuantityLeft IS NOT NULL";
            command.ExecuteNonQuery();
            command.Dispose();
        }
        /// <summary>
        /// Subtracts one product's cost and quantity directly from what is left, matching rows only
        /// by the pipe-separated Product and ProductGroup lists. It does not look at Active or at
        /// product patterns. Salesman rows are matched for every customer, and customer rows only
        /// where CustomerMainId equals the given value.
        /// </summary>
        private void decrementAllocation(int productId, int productGroupId, int customerMainId, double quantity, double cost)
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();

            // Zero or negative amounts skip that side of the update entirely.
            if (cost > 0)
            {
                // The OR has no customer condition here, so every salesman row that lists the
                // product or its group is reduced.
                command.CommandText = "UPDATE tblAllocationSalesman SET CostLeft = CostLeft - ? WHERE Product LIKE '%|" + productId + "|%' OR ProductGroup LIKE '%|" + productGroupId + "|%'";
                command.Parameters.Add(new SqlCommonParameter("COST", SqlDbType.Float)).Value = cost;
                command.ExecuteNonQuery();
                command.Parameters.Clear();
                // The parentheses keep the customer condition over both product tests.
                command.CommandText = "UPDATE tblAllocationCustomer SET CostLeft = CostLeft - ? WHERE CustomerMainId = " + customerMainId + " AND (Product LIKE '%|" + productId + "|%' OR ProductGroup LIKE '%|" + productGroupId + "|%')";
                command.Parameters.Add(new SqlCommonParameter("COST", SqlDbType.Float)).Value = cost;
                command.ExecuteNonQuery();
            }

            if (quantity > 0)
            {
                // Clearing first removes the COST parameter that is still attached from the cost
                // branch, so the single marker gets the quantity.
                command.Parameters.Clear();
                command.CommandText = "UPDATE tblAllocationSalesman SET QuantityLeft = QuantityLeft - ? WHERE Product LIKE '%|" + productId + "|%' OR ProductGroup LIKE '%|" + productGroupId + "|%'";
                command.Parameters.Add(new SqlCommonParameter("QUANTITY", SqlDbType.Float)).Value = quantity;
                command.ExecuteNonQuery();
                command.Parameters.Clear();
                command.CommandText = "UPDATE tblAllocationCustomer SET QuantityLeft = QuantityLeft - ? WHERE CustomerMainId = " + customerMainId + " AND (Product LIKE '%|" + productId + "|%' OR ProductGroup LIKE '%|" + productGroupId + "|%')";
                command.Parameters.Add(new SqlCommonParameter("QUANTITY", SqlDbType.Float)).Value = quantity;
                command.ExecuteNonQuery();
            }
            command.Dispose();
        }

        /// <summary>
        /// Returns the ID of the customer with the given MainID, or -1 when none exists. If several
        /// rows share the MainID, ExecuteScalar uses the first row returned.
        /// </summary>
        public int getCustomerIdFromMainId(int customerMainId)
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();
            command.CommandText = "SELECT ID FROM tblCustomer WHERE MainID = ?";
            command.Parameters.Add(new SqlCommonParameter("MainID", SqlDbType.Int)).Value = customerMainId;

            int ret = -1;
            object id = command.ExecuteScalar();
            command.Dispose();
            // The direct cast needs the column to come back as a 32-bit integer.
            if (this.NotNull(id))
            {
                ret = (int)id;
            }
            return ret;
        }

        /// <summary>
        /// Returns the salesman's VanStockRisk as a double, or -1 when the salesman is missing or
        /// the value is NULL.
        /// </summary>
        public double getVanStockRisk(int salesManId)
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();
            command.CommandText = "SELECT VanStockRisk FROM tblSalesMan WHERE ID = ?";
            command.Parameters.Add(new SqlCommonParameter("ID", SqlDbType.Int)).Value = salesManId;

            double ret = -1;
            object m = command.ExecuteScalar();
            command.Dispose();
            if (this.NotNull(m))
            {
                ret = Convert.ToDouble(m);
            }
            return ret;
        }

        /// <summary>
        /// Sums the detail totals of sent, non-cancelled stock loading demands whose DemandDate
        /// lies after the start of today. It returns -1 when there are no such rows, because SUM
        /// over no rows gives NULL.
        /// </summary>
        public double getTotalFutureDemandAmount()
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();
            // Today's date is formatted with a zero time, so a demand dated later today also
            // counts, but one dated exactly at midnight does not.
            command.CommandText = "SELECT Sum(LDD.Total) AS FUTURE_DEMAND_AMOUNT FROM tblStockLoadingDemandDetail LDD, tblStockLoadingDemand LD WHERE LD.ID = LDD.LoadDemandId AND LD.Send = 1 AND LD.Passive = -1 AND LD.IsCancelled = 0 AND LDD.Passive = -1 AND LD.DemandDate > '" + DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss") + "'";

            double ret = -1;
            object m = command.ExecuteScalar();
            command.Dispose();
            if (this.NotNull(m))
            {
                ret = Convert.ToDouble(m);
            }
            return ret;
        }

        /// <summary>
        /// Returns the salesman's SalesManOpenAccountRisk, or -1 when the salesman is missing or
        /// the value is NULL.
        /// </summary>
        public double getSalesManRisk(int salesManId)
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();
            command.CommandText = "SELECT SalesManOpenAccountRisk FROM tblSalesMan WHERE ID = ?";
            command.Parameters.Add(new SqlCommonParameter("ID", SqlDbType.Int)).Value = salesManId;

            double ret = -1;
            object m = command.ExecuteScalar();
            command.Dispose();
            if (this.NotNull(m))
            {
                ret = Convert.ToDouble(m);
            }
            return ret;
        }

        /// <summary>
        /// Sums Balance over customers whose Passive is -1 and who appear on at least one route row
        /// whose Passive is -1. The sum is rounded to Utils.Settings.CalculatingRoundDigits places,
        /// and the method returns -1 when no customer qualifies.
        /// </summary>
        public double getTotalCustomerBalance()
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();
            // The number of places is put into the query text as a number, so the database does
            // the rounding.
            command.CommandText = "SELECT Round(Sum(Balance)," + Utils.Settings.CalculatingRoundDigits + ") FROM tblCustomer WHERE ID IN (SELECT DISTINCT CustomerID FROM tblCustomeronroute WHERE Passive = -1 AND CustomerID IN(SELECT ID FROM tblCustomer WHERE passive = -1))";

            double ret = -1;
            object m = command.ExecuteScalar();
            command.Dispose();
            if (this.NotNull(m))
            {
                ret = Convert.ToDouble(m);
            }
            return ret;
        }

        /// <summary>
        /// Returns the MainID of the customer with the given ID, or -1 when the row is missing or
        /// MainID is NULL. The parameter name does not have to match the column, because the value
        /// fills the single marker.
        /// </summary>
        public int getMainIdFromCustomerId(int customerId)
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();
            command.CommandText = "SELECT MainID FROM tblCustomer WHERE ID = ?";
            command.Parameters.Add(new SqlCommonParameter("MainID", SqlDbType.Int)).Value = customerId;

            int ret = -1;
            object id = command.ExecuteScalar();
            command.Dispose();
            if (this.NotNull(id))
            {
                ret = (int)id;
            }
            return ret;
        }

        /// <summary>
        /// Returns the ManufacturerId of the brand, or -1 when the brand is missing or has no
        /// manufacturer.
        /// </summary>
        public int getManufacturerIdFromBrandId(int BrandId)
        {
            SqlCommonCommand command = sqlConnection.CreateCommand();
            command.CommandText = "SELECT ManufacturerId FROM tblBrand WHERE ID = ?";
            command.Parameters.Add(new SqlCommonParameter("ID", SqlDbType.Int)).Value = BrandId;

            int ret = -1;
            object id = command.ExecuteScalar();
            command.Dispose();
            if (this.NotNull(id))
            {
                ret = (int)id;
            }
            return ret;
        }
        /// <summary>
        /// Returns only leaf nodes of the customer group tree, meaning nodes whose ID is not the
        /// parent of any node with Passive -1. A fixed label row with ID 0 is put first.
        /// </summary>
        public DataTable getCustomerGroupTreeTable()
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID,Name FROM tblCustomerGroupTree WHERE Passive =-1 AND ID NOT IN (SELECT ParentId FROM tblCustomerGroupTree WHERE Passive = -1)", sqlConnection);
            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblCustomerGroupTree");
            DataTable customerGroupTreesTable = myDataSet.Tables["tblCustomerGroupTree"];
            // The extra row is only added to the DataTable and is never written back, so ID 0 can
            // serve as a choice that means no filter.
            DataRow defaultRow = customerGroupTreesTable.NewRow();
            defaultRow[0] = 0;
            defaultRow[1] = " - TÜMÜ -"; ;
            customerGroupTreesTable.Rows.InsertAt(defaultRow, 0);

            return customerGroupTreesTable;
        }

        /// <summary>
        /// Returns every salesman whose Passive is -1, with name and surname joined by a space, and
        /// a label row with ID 0 put first. In SQL Server a NULL name or surname makes the whole
        /// joined Name NULL.
        /// </summary>
        public DataTable getSalesmanNameTable()
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, NAME + ' ' + SURNAME as Name FROM tblSalesMan WHERE Passive = -1", sqlConnection);

            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblSalesMan");
            DataTable productsTable = myDataSet.Tables["tblSalesMan"];
            DataRow defaultRow = productsTable.NewRow();
            defaultRow[0] = 0;
            defaultRow[1] = " - TÜMÜ -"; ;
            productsTable.Rows.InsertAt(defaultRow, 0);

            return productsTable;
        }
        /// <summary>
        /// Like getSalesmanNameTable, but keeps only salesmen set as DefaultSalesmanId on at least
        /// one customer whose Passive is -1.
        /// </summary>
        public DataTable getSalesmanNameTableDistinct()
        {
            SqlCommonDataAdapter adapter = new SqlCommonDataAdapter("SELECT ID, NAME + ' ' + SURNAME as Name FROM tblSalesMan WHERE Passive = -1 AND ID IN (SELECT DISTINCT DefaultSalesmanId FROM tblCustomer WHERE Passive = -1 AND DefaultSalesmanId IS NOT NULL)", sqlConnection);

            DataSet myDataSet = new DataSet();
            adapter.Fill(myDataSet, "tblSalesMan");
            DataTable productsTable = myDataSet.Tables["tblSalesMan"];
            DataRow defaultRow = productsTable.NewRow();
            defaultRow[0] = 0;
            defaultRow[1] = " - TÜMÜ -"; ;
            productsTable.Rows.InsertAt(defaultRow, 0);

            return productsTable;
        }
          

    }
}
