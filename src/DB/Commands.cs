using System;
using System.Collections;

namespace bravaNia.DB
{
	///<summary>
	///Handles COmmand Action at server side
	///</summary>
	public class Commands
	{
		///<summary>
		///Hash Table of Command No.
		///</summary>
		public static Hashtable Table = new Hashtable(200);
		/// <summary>
		/// This maps a command name to its number and is filled lazily on first lookup.
		/// </summary>
		private static Hashtable hashCommands = null;
		private static bool isLoaded= false;

		///<summary>
		///COmmands Constructor
		///</summary>
		public Commands()
		{
		}


		
		///<summary>
		///Initializes Hash Table of COmmand No. 
		///</summary>
		private static void BuildUDPHashTable()
		{
			hashCommands = new Hashtable();

      hashCommands.Add("GetProductStock",1);
      
		}
		
		///<summary>
		///Returns Command Name from Command NO.
		///</summary>
		///<param name="CommandNO">
		///Command number to get the CommandName.
		///</param>
		///<returns>
		///Command name.
		///</returns>
		public static string getUDPCommandName(int CommandNO)
		{
			// The table is built on the first call of either lookup method.
			if(!isLoaded)
			{
				BuildUDPHashTable();
				isLoaded = true;
			}
		
			// This is a linear scan by value. The result is null when no name has the given
			// number.
			IDictionaryEnumerator enumerator = hashCommands.GetEnumerator();
            
			while(enumerator.MoveNext())
			{
				if( int.Parse(enumerator.Value.ToString()) == CommandNO )
					return enumerator.Key.ToString();
			}
			return null;
		}

		///<summary>
		///Returns Command No from Command Name.
		///</summary>
		///<param name="CommandName">
		///Command Name to get the Command No.
		///</param>
		///<returns>
		///Command No.
		///</returns>
		public static int getUDPCommandNO(string CommandName)
		{
			if(!isLoaded)
			{
				BuildUDPHashTable();
				isLoaded = true;
			}
		
			if(hashCommands.ContainsKey(CommandName))
				return int.Parse(hashCommands[CommandName].ToString());
			// int.MinValue signals that the name is not known.
			return int.MinValue;
		}

		///<summary>
		///The function responsible for calling respective DB functions.
		///</summary>
		///<param name="commandNo">
		///The Command No. of the command.
		///</param>
		///<param name="parseString">
		///Command P/Action String
		///</param>
		///<param name="DB">
		///DB Object to handle data transfer in a transaction.
		///</param>
		public static void callCommandAction(int commandNo, string parseString, clsDB DB)
		{

			// This strips the last digit to find the family. For example, 451 gives 450 and 22
			// gives 20.
			int baseCommand = commandNo - (commandNo%10);
			// Registered handlers take priority over the switch below. A class registers itself
			// only after its static constructor has run, so until then its family is not found
			// here.
			if(Table.ContainsKey(baseCommand))
			{
				DBProcessEventHandler handler = ((DBProcessEventHandler)Table[baseCommand]);
				// The full number is passed on so the handler can read the last digit itself.
				handler(commandNo, parseString);
				return;
			}
			// These are families handled by instance classes. In each one, 0 adds, 1 updates and 2
			// deletes.
			switch (commandNo)
			{
			case 270: /* SalesmanGroupProduct_Add*/
				DBSalesmanGroupProduct SalesmanGroupProduct1 = new DBSalesmanGroupProduct(DB.sqlConnection);
				SalesmanGroupProduct1.add(parseString);

				break;

			case 271: /*SalesmanGroupProduct_Update	*/
				DBSalesmanGroupProduct SalesmanGroupProduct2 = new DBSalesmanGroupProduct(DB.sqlConnection);
				SalesmanGroupProduct2.update(parseString);
				
				break;

			case 272: /*SalesmanGroupProduct_Delete */
				DBSalesmanGroupProduct SalesmanGroupProduct0 = new DBSalesmanGroupProduct(DB.sqlConnection);
				SalesmanGroupProduct0.delete(parseString);
				
				break;

			case 310: /*RoutePattern_Add*/
				DBRoutePattern RoutePattern1 = new DBRoutePattern(DB.sqlConnection);
				RoutePattern1.add(parseString);

				break;

			case 311: /*RoutePattern_Update*/
				DBRoutePattern RoutePattern2 = new DBRoutePattern(DB.sqlConnection);
				RoutePattern2.update(parseString);
				
				break;

			case 312: /*RoutePattern_Delete*/
				DBRoutePattern RoutePattern0 = new DBRoutePattern(DB.sqlConnection);
				RoutePattern0.delete(parseString);
				
				break;

			case 320: /*SalesmanRoutePattern_Add*/
				DBSalesmanRoutePattern SalesmanRoutePattern1 = new DBSalesmanRoutePattern(DB.sqlConnection);
				SalesmanRoutePattern1.add(parseString);

				break;

			case 321: /*SalesmanRoutePattern_Update	*/
				DBSalesmanRoutePattern SalesmanRoutePattern2 = new DBSalesmanRoutePattern(DB.sqlConnection);
				SalesmanRoutePattern2.update(parseString);
				
				break;

			case 322: /*SalesmanRoutePattern_Delete	*/
				DBSalesmanRoutePattern SalesmanRoutePattern0 = new DBSalesmanRoutePattern(DB.sqlConnection);
				SalesmanRoutePattern0.delete(parseString);
				
				break;

			case 340: /* SalesmanTarget_Add*/
				DBSalesmanTarget SalesmanTarget1 = new DBSalesmanTarget(DB.sqlConnection);
				SalesmanTarget1.add(parseString);

				break;

			case 341: /*SalesmanTarget_Update	*/
				DBSalesmanTarget SalesmanTarget2 = new DBSalesmanTarget(DB.sqlConnection);
				SalesmanTarget2.update(parseString);
				
				break;

			case 342: /*SalesmanTarget_Delete*/
				DBSalesmanTarget SalesmanTarget0 = new DBSalesmanTarget(DB.sqlConnection);
				SalesmanTarget0.delete(parseString);
				
				break;

			case 470: /*SalesmanMessage_Add*/
				DBSalesmanMessage SalesmanMessage1 = new DBSalesmanMessage(DB.sqlConnection);
				SalesmanMessage1.add(parseString);

				break;

			case 471: /*SalesmanMessage_Update*/
				DBSalesmanMessage SalesmanMessage2 = new DBSalesmanMessage(DB.sqlConnection);
				SalesmanMessage2.update(parseString);
				
				break;

			case 472: /*SalesmanMessage_Delete*/
				DBSalesmanMessage SalesmanMessage0 = new DBSalesmanMessage(DB.sqlConnection);
				SalesmanMessage0.delete(parseString);
				
				break;

			case 520: /* SalesmanMeasure_Add	*/
				DBSalesmanMeasure SalesmanMeasure1 = new DBSalesmanMeasure(DB.sqlConnection);
				SalesmanMeasure1.add(parseString);

				break;

			case 521: /* SalesmanMeasure_Update*/
				DBSalesmanMeasure SalesmanMeasure2 = new DBSalesmanMeasure(DB.sqlConnection);
				SalesmanMeasure2.update(parseString);
				
				break;

			case 522: /* SalesmanMeasure_Delete	*/
				DBSalesmanMeasure SalesmanMeasure0 = new DBSalesmanMeasure(DB.sqlConnection);
				SalesmanMeasure0.delete(parseString);
				
				break;

			case 530: /*ProductStock_Add*/
				DBProductStock ProductStock1 = new DBProductStock(DB.sqlConnection);
				ProductStock1.add(parseString);

				break;

			case 531: /*ProductStock_Update	*/
				DBProductStock ProductStock2 = new DBProductStock(DB.sqlConnection);
				ProductStock2.update(parseString);
				
				break;

			case 532: /* ProductStock_Delete*/
				DBProductStock ProductStock0 = new DBProductStock(DB.sqlConnection);
				ProductStock0.delete(parseString);
				
				break;

			// Unknown numbers are ignored without error, so the command is consumed with no change
			// to the database.
			default:
				/*UnHandled Command Action!*/
				break;
			}
		}
	}
}
